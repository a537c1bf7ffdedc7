/*
 * Button handlers that request a scene switch by writing 3 or 4 into SceneSwitch.ActiveScene.
 */
using UnityEngine;

public class SceneSwitchButton : MonoBehaviour
{
    public void ButtonHelsinki()
    {
        SceneSwitch.ActiveScene = 3;
    }

    public void ButtonTallinn()
    {
        SceneSwitch.ActiveScene = 4;
    }
}
