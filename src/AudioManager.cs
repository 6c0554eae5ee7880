/*
 * Keeps one AudioManager per scene. The first instance's Awake gives each Sound its own
 * AudioSource, set from that Sound's clip, volume and loop, and play starts a sound looked up by
 * name.
 */
using UnityEngine.Audio;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    public static AudioManager instance;
    void Awake()
    {
        if (instance == null)
            instance = this;

        else
        {
            // A later copy destroys its own GameObject and returns before creating any sources, so
            // only the first instance's sounds get AudioSources.
            Destroy(gameObject);
            return;
        }

        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.loop = s.loop;
        }
    }

    public void play(string name)
    {
        // This is a linear search, so the first Sound with a matching name wins and duplicates
        // after it are never played; an unknown name only logs a warning.
        foreach (Sound s in sounds)
        {
            if (s.name == name)
            {
                s.source.Play();
                Debug.Log("Playing sound:" + s.name);
                return;
            }
        }
        Debug.LogWarning("Sound: " + name + " not found");
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }
}
