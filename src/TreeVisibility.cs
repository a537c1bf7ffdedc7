/*
 * Shows all children within 1500 units of the main camera and hides them beyond, measured from
 * this object's position rather than each child's. A coroutine rechecks every half second, and
 * Update starts it whenever the flag says none is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreeVisibility : MonoBehaviour
{
    private Camera playerCamera;
    public float distanceBetweenObjects;
    public bool visible;
    private WaitForSeconds waitForSeconds = new WaitForSeconds(0.5f);   //Preloaded coroutine's "waitfor" value so it doesn't spawn multiple copies in memory
    /// <summary>
    /// OnDisable clears this so that Update starts a fresh loop after the object is re-enabled.
    /// </summary>
    private bool checkRunning;

    void Start()
    {
        playerCamera = Camera.main;
    }

    /// <summary>
    /// Updates tree visibility based on nearness to the player
    /// </summary>
    private void Update()
    {
        if (!checkRunning)
        {
            checkRunning = true;
            StartCoroutine("DoCheck");
        }
    }

    private void OnDisable()
    {
        checkRunning = false;
    }

    IEnumerator DoCheck()
    {
        while (true)
        {
            distanceBetweenObjects = Vector3.Distance(transform.position, playerCamera.transform.position);
            // visible starts false, so the first in-range check turns the children on; at exactly
            // 1500 neither branch runs and the state holds.
            if (!visible && distanceBetweenObjects < 1500)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).gameObject.SetActive(true);
                }
                visible = true;
            }
            else if (visible && distanceBetweenObjects > 1500)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
                visible = false;
            }
            yield return waitForSeconds;
        }
    }
}
