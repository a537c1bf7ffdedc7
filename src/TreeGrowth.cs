/*
 * Scales every child uniformly each time YearControl raises its year event, and is subscribed only
 * while enabled.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class TreeGrowth : MonoBehaviour
{
    [SerializeField]
    private float scaleFloat;
    [SerializeField]
    private float scaleMultiplier = 15f;
    private Transform child;

    void Start()
    {
        // This overrides the serialized value, but no scale is applied until the event fires.
        scaleFloat = 1f;
    }


    private void OnEnable()
    {
        YearControl.onYearChanged += Scale;
    }

    private void OnDisable()
    {
        YearControl.onYearChanged -= Scale;
    }

    private void Scale()
    {
        // Year 2020 gives 1; with multiplier 15, 2030 gives (2030/2020)^15 ≈ 1.077.
        scaleFloat = Mathf.Pow(YearControl.CurrentYear / 2020f, scaleMultiplier);
        for (int i = 0; i < transform.childCount; i++)
        {
            child = transform.GetChild(i);
            if (child != null)
            {
                child.localScale = Vector3.one * scaleFloat;
            }
        }
    }
}
