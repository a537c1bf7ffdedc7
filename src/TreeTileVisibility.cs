/*
 * Every half second, starting one second after Start, turns on each child within
 * treeVisibilityDistance of the main camera and turns off the rest.
 */
using UnityEngine;

public class TreeTileVisibility : MonoBehaviour
{
    public float treeVisibilityDistance = 1500;
    private Camera playerCamera;
    private Transform child;

    private void Start()
    {
        playerCamera = Camera.main;
        // The method is found by its name string, so renaming CheckVisibility stops the repeats.
        InvokeRepeating("CheckVisibility", 1f, 0.5f);
    }

    private void CheckVisibility()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            child = transform.GetChild(i);
            float distance = Vector3.Distance(child.transform.position, playerCamera.transform.position);
            if (distance < treeVisibilityDistance)
            {
                // Active state changes only when needed; a child at exactly the distance counts as
                // far.
                if (!child.gameObject.activeInHierarchy)
                {
                    child.gameObject.SetActive(true);
                }
            }
            else
            {
                if (child.gameObject.activeInHierarchy)
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
        
    }
}
