/*
 * Shows the planning statistics kept in static Planning counters. Start zeroes them. During each
 * frame the left button is held, a coroutine waits until the end of the frame and then copies the
 * values into the text fields, so changes made earlier in that frame appear.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class Counter : MonoBehaviour
{
    [SerializeField] private TMP_Text treesPlantedCounter;
    [SerializeField] private TMP_Text treesRemovedCounter;
    [SerializeField] private TMP_Text buildingsAddedCounter;
    [SerializeField] private TMP_Text buildingsDemolishedCounter;
    [SerializeField] private TMP_Text sqmAddedCounter;
    [SerializeField] private TMP_Text sqmDemolishedCounter;
    [SerializeField] private TMP_Text sqmBalanceCounter;

    /// <summary>
    /// One cached yield instruction is shared by all the coroutines.
    /// </summary>
    private WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

    private void Start()
    {
        Planning.TreesPlantedCount = 0;
        Planning.TreesRemovedCount = 0;
        Planning.BuildingsAddedCount = 0;
        Planning.BuildingsDemolishedCount = 0;
        Planning.SqmAddedCount = 0;
        Planning.SqmDemolishedCount = 0;
    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // A new coroutine starts on every frame the button is held, not only on the press.
            StartCoroutine(UpdateCounter());
        }
    }

    private IEnumerator UpdateCounter()
    {
        yield return waitForEndOfFrame;
        treesPlantedCounter.text = Planning.TreesPlantedCount.ToString();
        treesRemovedCounter.text = Planning.TreesRemovedCount.ToString();
        buildingsAddedCounter.text = Planning.BuildingsAddedCount.ToString();
        buildingsDemolishedCounter.text = Planning.BuildingsDemolishedCount.ToString();
        sqmAddedCounter.text = Planning.SqmAddedCount.ToString();
        sqmDemolishedCounter.text = Planning.SqmDemolishedCount.ToString();
        // Balance is added minus demolished, e.g. 120 − 50 = 70; it goes negative when more is
        // demolished.
        sqmBalanceCounter.text = (Planning.SqmAddedCount - Planning.SqmDemolishedCount).ToString();
    }
}
