using DraraTra;
using System;

using UnityEngine;

/// <summary>
/// This class represents a single sound asset that can be played in your game. 
/// </summary>
[System.Serializable] // I need this for exposing it to the editor
public class AudioElement : System.Object
{


    /// <summary>
    /// Name of the AudioElement. Useful when playing the AudioElement.
    /// </summary>
    [SerializeField] // So we can edit it in-game
    public String name = string.Empty;

    /// <summary>
    /// The clip for this AudioElement.
    /// </summary>
    public AudioClip audioClip;

    /// <summary>
    /// Where you want your audio come from.
    /// </summary>
    public AudioSourceType sourceTipe;

    /// <summary>
    /// Determines if the sound is going to be loop or not. By default it's not.
    /// </summary>
    public bool loop;

    /// <summary>
    /// Determines if the sound is a music or not. By default it's not.
    /// </summary>
    public bool music;

    /// <summary>
    /// Determines if this sound should not be played. By default it's not.
    /// </summary>
    public bool dontPlay = false;

    /// <summary>
    /// Determines if the sound is a UI sound or not. By default it's not.
    /// </summary>
    public bool menuUISound;

    /// <summary>
    /// Public in a [Serializable] class, so Unity saves it with the element; the other fields carry
    /// their defaults and ranges in their own summaries.
    /// </summary>
    public AudioWrapper wrapper;
    /// <summary>
    /// Sets the volume for this sound. By default it's 1.
    /// </summary>
    [Range(0.0f, 1.0f)] // This is going to provide us a slider in the Editor.
    public float volume = 1;

    /// <summary>
    /// This will be the time the sound will be played in the fade in. By default it's 0.
    /// </summary>
    public float fadeInTime = 0;

    /// <summary>
    /// This will be the time the sound will be played in the fade out. By default it's 0.
    /// </summary>
    public float fadeOutTime = 0;
}
