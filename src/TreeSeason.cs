/*
 * Recolours the tree material to one of four serialized colours whenever SeasonControl raises its
 * season event, subscribed only while enabled.
 */
using UnityEngine;

public class TreeSeason : MonoBehaviour
{
    /// <summary>
    /// Every renderer sharing this material shows the change, not only this object.
    /// </summary>
    [SerializeField]
    private Material treeMaterial;
    [SerializeField]
    private Color springColor;
    [SerializeField]
    private Color summerColor;
    [SerializeField]
    private Color autumnColor;
    [SerializeField]
    private Color winterColor;

    private void OnEnable()
    {
        SeasonControl.onSeasonChanged += SetSeason;     
    }

    private void OnDisable()
    {
        SeasonControl.onSeasonChanged -= SetSeason;
    }

    public void SetSeason()
    {
        // The integer season is cast to TimeSeason; a value matching none of the four cases leaves
        // the colour unchanged.
        switch ((TimeSeason)SeasonControl.CurrentSeason)
        {
            case TimeSeason.Spring:
                treeMaterial.color = springColor;
                break;
            case TimeSeason.Summer:
                treeMaterial.color = summerColor;
                break;
            case TimeSeason.Autumn:
                treeMaterial.color = autumnColor;
                break;
            case TimeSeason.Winter:
                treeMaterial.color = winterColor;
                break;
        }
    }
}
