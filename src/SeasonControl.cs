/*
 * Turns the slider value 0 to 3 into a season label, stores it in the static CurrentSeason, and
 * calls onSeasonChanged so other scripts can react.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SeasonControl : MonoBehaviour
{
    Slider seasonSlider;
    [SerializeField] TMP_Text seasonText;
    public static int CurrentSeason;

    public delegate void OnSeasonChanged();

    /// <summary>
    /// Null while nothing is subscribed, which is why SetSeason checks it before calling.
    /// </summary>
    public static OnSeasonChanged onSeasonChanged;

    void Start()
    {
        seasonSlider = GetComponent<Slider>();

        CurrentSeason = Mathf.RoundToInt(seasonSlider.value);
        // Makes the label and any listeners match the slider's starting value.
        SetSeason();
    }

    //Set the season from the slider and notify listeners
    public void SetSeason()
    {
        // Rounds the value, so 2.4 becomes 2 (Autumn); a value outside 0 to 3 leaves the text
        // unchanged but is still stored and announced.
        CurrentSeason = Mathf.RoundToInt(seasonSlider.value);
        switch (CurrentSeason)
        {
            case 0:
                seasonText.text = "Spring";
                break;

            case 1:
                seasonText.text = "Summer";
                break;

            case 2:
                seasonText.text = "Autumn";
                break;

            case 3:
                seasonText.text = "Winter";
                break;
        }

        if (onSeasonChanged != null)
            onSeasonChanged();
    }
}
