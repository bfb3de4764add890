/*
 * Holds the audio action kinds and the source slots Default through audio_Ten plus None. It also
 * holds a delegate type that a handler uses to receive one RRAudioAction.
 */
using UnityEngine;

namespace DraraTra
{
    public enum AudioActionType
    {
        Play,
        Pause,
        UnPause,
        Stop,
        FadeOut,
        FadeIn,
        ModifyVolume
    }

    public enum AudioSourceType
    {
        Default,
        audio_One,
        audio_Two,
        audio_Three,
        audio_Four,
        audio_Five,
        audio_Six,
        audio_Seven,
        audio_Eight,
        audio_Nine,
        audio_Ten,
        None
    }

    public delegate void AudioEventHandler(RRAudioAction audioAction);
}
