/*
 * Copies a Toggle into ActivePlanningMode: on sets demolition (3), off sets 0, whatever tool was
 * active before.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemolishButton : MonoBehaviour
{
    private Toggle toggle;

    private void Start()
    {
        toggle = GetComponent<Toggle>();
    }

    public void DemolishMode()
    {
        if (toggle.isOn)
        {
            ModeSwitch.ActivePlanningMode = 3;
        }
        else
        {
            ModeSwitch.ActivePlanningMode = 0;
        }
    }
}
