using UnityEngine;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    public float volume;
    public bool loop;

    // Filled by AudioManager's Awake.
    [HideInInspector]
    public AudioSource source;
}
