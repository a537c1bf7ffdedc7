/*
 * Each frame turns on exactly one of two camera objects according to ModeSwitch.firstPersonMode;
 * in top view it also unlocks and shows the cursor.
 */
using UnityEngine;

public class CameraModeController : MonoBehaviour
{
    public GameObject topCamera;
    public GameObject firstPersonCamera;

    //modes
    private void Update()
    {
        if (ModeSwitch.firstPersonMode)
        {
            firstPersonCamera.SetActive(true);
            topCamera.SetActive(false);
        }
        else
        {
            firstPersonCamera.SetActive(false);
            topCamera.SetActive(true);
            // This runs every frame in top view, undoing any cursor lock left from first-person
            // mode.
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }
}
