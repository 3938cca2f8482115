/*
 * Plays named sound effects and music through a single object that survives scene loads. On first
 * creation it builds one AudioSource per configured sound and copies that entry's clip, volume,
 * pitch and loop settings onto it, then starts the "theme" entry.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class AudioManager : MonoBehaviour
{
    public Sounds[] sounds;
    public static AudioManager instance;

    void Awake()
    {
        // A second copy, such as one from reloading the starting scene, destroys itself and
        // returns early, so it never builds duplicate sources or restarts the theme.
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        foreach(Sounds s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;

            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
        }
    }

    private void Start() 
    {
        Play("theme");
    }

    public void Play(string name)
    {
        // A name with no matching entry is silently ignored.
        Sounds s = Array.Find(sounds, sound => sound.name == name);
        if(s == null)
        {
            return;
        }
        s.source.Play();
    }
}
