using UnityEngine;
using UnityEngine.UI;

public class DemolitionTypes : MonoBehaviour
{
    /// <summary>
    /// The chosen demolition type, shared by all demolition buttons and reset to 0 on Start.
    /// </summary>
    public static int SelectedDemolition;

    // Start is called before the first frame update
    private void Start()
    {
        SelectedDemolition = 0;
    }

    public void selectedDemolition(int selectedDemolition)
    {
        SelectedDemolition = selectedDemolition;
    }
}
