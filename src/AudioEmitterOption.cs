/*
 * Declares four options for placing an audio emitter; no logic is attached here.
 */
using UnityEngine;
using DraraTra;

public enum AudioEmitterOption {
    HitPosition,
    FollowThis,
    FollowCollider,
    None,
}
