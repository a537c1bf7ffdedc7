/*
 * Copies the slider value into the static CurrentYear, shows it in the text, then notifies
 * year-change subscribers.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class YearControl : MonoBehaviour
{
    public delegate void OnYearChanged();
    public static OnYearChanged onYearChanged;

    private Slider yearSlider;
    [SerializeField]
    private TMP_Text yearText;
    /// <summary>
    /// Defaults to 2020, the year at which TreeGrowth's scale is 1.
    /// </summary>
    public static float CurrentYear = 2020;

    void Start()
    {
        yearSlider = GetComponent<Slider>();
    }

    public void SetYear()
    {
        CurrentYear = yearSlider.value;
        yearText.text = CurrentYear.ToString();
        onYearChanged?.Invoke();
    }
}
