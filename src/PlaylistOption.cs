/*
 * Declares playlist play modes and audio states; both default to their first member.
 */
using UnityEngine;
using DraraTra;

public enum PlaylistOption
{
    onceContinuous,
    continuous,
    onceRandom,
    continuousRandom,
    singleTrack
}

public enum AudioState
{
    none, //0
    playing,
    stop,
    pause,
    dalayed
}
