using UnityEngine;
using UnityEngine.UI;

public class ViewModeButton : MonoBehaviour
{
    private Button viewModeButton;
    [SerializeField]
    private GameObject browseButton;
    [SerializeField]
    private GameObject planButton;
    [SerializeField]
    private GameObject leftPanel;

    private void Start()
    {
        viewModeButton = GetComponent<Button>();
    }

    /// <summary>
    /// Switches between first person mode and overhead mode, based on drop down menu selection
    /// </summary>
    public void ViewMode(int i)
    {
        if(i == 0)
        {
            ModeSwitch.firstPersonMode = false;     //Overhead Mode selected in dropdown
        }
        else if (i == 1)                            //First Person Mode selected in dropdown
        {
            ModeSwitch.firstPersonMode = true;
            if(ModeSwitch.ActiveMode == 2)
            {
                ModeSwitch.firstPersonMode = false;
            }
            else
            {
                ModeSwitch.firstPersonMode = true;
            }
        }
    }
}
