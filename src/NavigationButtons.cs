/*
 * Handlers for on-screen navigation buttons. Each press sets one static CameraController flag,
 * which is applied every frame until Stop.
 */
using UnityEngine;

public class NavigationButtons : MonoBehaviour
{
    public void MoveForward()
    {
        CameraController.moveForward = true;
    }

    public void MoveBackward()
    {
        CameraController.moveBackward = true;
    }

    public void MoveLeft()
    {
        CameraController.moveLeft = true;
    }

    public void MoveRight()
    {
        CameraController.moveRight = true;
    }

    public void ZoomIn()
    {
        CameraController.zoomIn = true;
    }

    public void ZoomOut()
    {
        CameraController.zoomOut = true;
    }

    /// <summary>
    /// Clears all six flags at once, so releasing any button halts every movement, including ones
    /// other buttons started.
    /// </summary>
    public void Stop()
    {
        CameraController.moveForward = false;
        CameraController.moveBackward = false;
        CameraController.moveLeft = false;
        CameraController.moveRight = false;
        CameraController.zoomIn = false;
        CameraController.zoomOut = false;
    }
}
