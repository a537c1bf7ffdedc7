/*
 * Holds the static mode state that other scripts read. ActiveMode is 0 none, 1 browsing, 2
 * planning, 3 analyzing. ActivePlanningMode is 0 none, 1 building, 2 vegetation, 3 demolition.
 * ActiveBrowsingMode 1 is commenting, and CameraController treats 2 as blocking movement. UI
 * handlers change these values, and Escape steps back one level per press.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ModeSwitch : MonoBehaviour
{
    public static int ActiveMode;
    public static int ActivePlanningMode;
    public static int ActiveBrowsingMode;

    public static bool firstPersonMode;

    //check if cursor is over UI element
    public static bool cursorOverUI;
    public static bool cursorOverPlanButton;

    [SerializeField] Button viewModeButton;

    /// <summary>
    /// Remembers the planning tool across leaving and re-entering planning mode; Start resets it to
    /// 0.
    /// </summary>
    [SerializeField] private int lastActivePlanningMode;

    [SerializeField] private Toggle demolishPanel;

    // Start is called before the first frame update
    void Start()
    {
        ActiveMode = 0;
        ActivePlanningMode = 0;
        ActiveBrowsingMode = 0;
        lastActivePlanningMode = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Commenting is left before first-person mode, so leaving both takes two presses.
            if (ActiveBrowsingMode == 1)
            {
                ActiveBrowsingMode = 0;
            }
            else if (firstPersonMode == true)
            {
                firstPersonMode = false;
            }
        }
    }

    public void BrowsingMode()
    {
        ActiveMode = 1;
    }

    public void PlanningMode()
    {
        // Works as a toggle: any other ActiveMode, including browsing or analyzing, enters
        // planning, and a second call leaves it. Example: with vegetation active, leaving stores 2
        // and entering again restores 2.
        if (ActiveMode != 2)//inactive
        {
            ActiveMode = 2;
            PlanButtons.SelectedPlan = 0;
            // Building is preselected when no tool was saved on the last exit; otherwise the saved
            // tool comes back, demolition through DemolishMode.
            if (lastActivePlanningMode == 0)
            {
                ActivePlanningMode = 1;
            }
            else if (lastActivePlanningMode == 3)
            {
                // Leaving planning sets ActivePlanningMode to 0, so this toggle normally ends on
                // 3.
                DemolishMode();
            }
            else
            {
                ActivePlanningMode = lastActivePlanningMode;
            }
            // The view mode button stays disabled while planning is active.
            viewModeButton.interactable = false;
        }
        else
        {
            lastActivePlanningMode = ActivePlanningMode;
            ActiveMode = 0;
            ActivePlanningMode = 0;
            viewModeButton.interactable = true;
        }
    }



    IEnumerator SetTogglesOff()
    {
        yield return new WaitForEndOfFrame();
        demolishPanel.isOn = false;
    }

    public void AnalyzingMode()
    {
        ActiveMode = 3;
        PlanButtons.SelectedPlan = 0;
    }

    public void CommentingMode()
    {
        // 0 switches to commenting; 1 or any other value goes back to 0.
        if (ActiveBrowsingMode == 0)
        {
            ActiveBrowsingMode = 1;
            Debug.Log("Start commenting");
            return;
        }
        ActiveBrowsingMode = 0;
    }

    public void BuildingMode()
    {
        ActivePlanningMode = 1;
    }

    public void VegetationMode()
    {
        ActivePlanningMode = 2;
    }

    public void DemolishMode()
    {
        // A second call clears the tool to 0 and does not return to the previous one.
        if (ActivePlanningMode != 3)
        {
            ActivePlanningMode = 3;
        }
        else
        {
            ActivePlanningMode = 0;
        }

    }

    /// <summary>
    /// Writes the same flag as the CursorOverUI component, for UI event hooks.
    /// </summary>
    public void CursorEnterUI()
    {
        cursorOverUI = true;
    }

    public void CursorExitUI()
    {
        cursorOverUI = false;
    }
}
