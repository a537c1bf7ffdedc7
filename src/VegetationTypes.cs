/*
 * Holds the chosen vegetation index in a static field, reset to 0 at Start.
 */
using UnityEngine;

public class VegetationTypes : MonoBehaviour
{
    public static int SelectedVegetation;

    private void Start()
    {
        SelectedVegetation = 0;
    }

    public void selectedVegetation(int selectedVegetation)
    {
        SelectedVegetation = selectedVegetation;
    }
}
