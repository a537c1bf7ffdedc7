/*
 * Data asset holding an array of audio clips and an array of textures.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Footstep Group", order = 1)]
public class FootstepGroup : ScriptableObject
{
    public AudioClip[] footSounds;
    public Texture2D[] textures;
}
