using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the chosen building type in a static field, so every building button shares it.
/// </summary>
public class BuildingTypes : MonoBehaviour
{
    public static int SelectedBuilding;

    // Start is called before the first frame update
    private void Start()
    {
        SelectedBuilding = 0;// all building points to this script
    }

    public void selectedBuilding(int selectedBuilding)
    {
        SelectedBuilding = selectedBuilding;
    }
}
