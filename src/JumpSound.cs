/*
 * Plays the clip once when a jump starts, meaning jumping while at most one frame has passed since
 * grounding.
 */
using UnityEngine;
using TheFirstPerson;

public class JumpSound : TFPExtension
{
    public AudioSource src;
    public AudioClip sound;
    
    public override void ExPostUpdate(ref TFPData data, TFPInfo info)
    {
        if (data.timeSinceGrounded <= Time.deltaTime && data.jumping)
        {
            src.PlayOneShot(sound);
        }
    }
    
}
