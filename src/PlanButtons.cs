using UnityEngine;
using UnityEngine.UI;

public class PlanButtons:MonoBehaviour
{
    /// <summary>
    /// The chosen plan: 0 none, 1 or 2 for the two overlays; reset on Start.
    /// </summary>
    public static int SelectedPlan;

    // Start is called before the first frame update
    private void Start()
    {
        SelectedPlan = 0;
    }

    public void selectedPlan(int selectedPlan)
    {
        SelectedPlan = selectedPlan;
    }
}
