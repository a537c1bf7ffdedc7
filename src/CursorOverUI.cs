/*
 * Keeps ModeSwitch.cursorOverUI true while the mouse is over this object's collider, which blocks
 * mouse panning in CameraController.
 */
using UnityEngine;

public class CursorOverUI : MonoBehaviour
{
    public void OnMouseEnter()
    {
        ModeSwitch.cursorOverUI = true;
    }

    public void OnMouseExit()
    {
        ModeSwitch.cursorOverUI = false;
    }
}
