/*
 * A click sets timeSlider to 12, raises the flag that Screenshot polls, and shows a confirmation
 * panel for two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenshotButton : MonoBehaviour
{
    [SerializeField] private Slider timeSlider;
    public static bool TakeScreenshotBool;
    [SerializeField] GameObject screenshotsTakenPanel;

    void Start()
    {
        TakeScreenshotBool = false;
    }

    public void ScreenshotButtonClick()
    {
        timeSlider.value = 12;
        TakeScreenshotBool = true;

        screenshotsTakenPanel.SetActive(true);
        StartCoroutine(HideScreenshotsTakenPanel());
    }

    IEnumerator HideScreenshotsTakenPanel()
    {
        // Uses real time, so the panel still hides when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(2.0f);
        screenshotsTakenPanel.SetActive(false);
    }
}
