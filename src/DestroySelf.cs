/*
 * Destroys its GameObject and resets ActiveBrowsingMode to 0; Destroy takes effect after the
 * frame, so the reset still runs.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour
{
    public void DestroyThisObject()
    {
        Destroy(this.gameObject);

        ModeSwitch.ActiveBrowsingMode = 0;
    }
}
