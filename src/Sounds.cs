/*
 * Holds the settings for one named sound; AudioManager copies them onto the source it creates at
 * startup.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Sounds
{

    public string name;
    
    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume;
    [Range(.1f, 3f)]
    public float pitch;

    public bool loop;

    [HideInInspector]
    public AudioSource source;
}
