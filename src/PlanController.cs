/*
 * Shows at most one plan object. A left press while hovering a plan button starts a coroutine that
 * reads PlanButtons.SelectedPlan 0.1 s later, not at the press. It then hides the last shown plan
 * and activates the one selected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlanController : MonoBehaviour
{
    private GameObject lastActivePlan;

    public GameObject plan1;
    public GameObject plan2;

    private int lastSelectedPlan;
    private bool lastSelectedPlanToggle;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && ModeSwitch.cursorOverPlanButton)
        {
            StartCoroutine(selectedPlan());
        }
    }

    IEnumerator selectedPlan()
    {
        yield return new WaitForSeconds(0.1f);

        // The last shown plan is always hidden first, so the branches below never leave two plans
        // visible.
        if (lastActivePlan != null)
        {
            lastActivePlan.SetActive(false);
        }
        if (PlanButtons.SelectedPlan == 1)
        {
            // Plan 1 toggles: select 1 and it shows, select 1 again and it hides with
            // lastSelectedPlan at 0, a third time and it shows again.
            if (lastSelectedPlan != 1)
            {
                plan1.SetActive(true);
                lastActivePlan = plan1;
                lastSelectedPlan = 1;
            }
            else
            {
                plan1.SetActive(false);
                lastSelectedPlan = 0;
            }
        }
        else if (PlanButtons.SelectedPlan == 2)
        {
            // Plan 2 does not toggle; selecting it again hides it at 732 and shows it here.
            plan2.SetActive(true);
            lastActivePlan = plan2;
            lastSelectedPlan = 2;
            lastSelectedPlanToggle = true;
        }
        else
        {
            // Any other selection, such as 0, hides every direct child of this object.
            lastSelectedPlan = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
