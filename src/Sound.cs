/*
 * A serializable clip entry, edited in the Inspector with a 0–1 volume slider.
 */
using UnityEngine;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume;

    public Sound() { }
}
