/*
 * Keeps the map camera at height 500 above whichever view camera is in use, copying only x and z.
 */
using UnityEngine;

public class MapCamera : MonoBehaviour
{
    [SerializeField] private Transform topCamera;
    [SerializeField] private Transform firstPersonCamera;

    void Update()
    {
        if (ModeSwitch.firstPersonMode == false)
        {
            transform.position = new Vector3(topCamera.position.x, 500, topCamera.position.z);
        }
        else
        {
            // The first-person camera may still be inactive in the frame the mode changes, because
            // CameraModeController switches it in its own Update; the position then stays as it
            // was.
            if (firstPersonCamera.gameObject.activeInHierarchy)
            {
                transform.position = new Vector3(firstPersonCamera.position.x, 500, firstPersonCamera.position.z);
            }
        }
    }
}
