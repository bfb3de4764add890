/*
 * Plays named audio clips in response to this object's start, enable, collision and trigger
 * callbacks, each set up by its own AudioEvent. Collision and trigger callbacks first pass a
 * per-event switch, a layer mask check and a shared cooldown flag, and collisions must also exceed
 * an impact strength limit. PlayOnCollision and PlayOnTrigger then pick where the sound is emitted
 * and an optional audio set, hand the clip to AudioLogic, and start WaitBeforePlay. That coroutine
 * clears ableToPlay for waitBeforePlayAgain seconds, which blocks further collision and trigger
 * sounds, while OnDisable and OnEnable reset the flag around deactivation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AudioEvent {
    public string clipName;
    public AudioEmitterOption emitSoundAt;
    public AudioSet audioSetOverride;
    public int maxCapped;
    public bool toggleAudioSetOverride = false;
}

[AddComponentMenu("AudioLogic/AudioEventTrigger")]
public class AudioEventTrigger : MonoBehaviour {

    /// <summary>
    /// Bit mask of the layers whose objects can set off collision and trigger sounds. Start and
    /// enable sounds ignore it.
    /// </summary>
    public LayerMask reactionLayer;

    public string clipName;
    public AudioEmitterOption emitSoundAt;
    public AudioSet audioSetOverride;
    /// <summary>
    /// Cooldown length in seconds, applied after every successful play whichever callback caused
    /// it.
    /// </summary>
    public float waitBeforePlayAgain;

    public bool onStart;
    public AudioEvent startEvent;

    public bool onEnable;
    public AudioEvent enableEvent;

    public bool onCollisionEnter;
    public AudioEvent collisionEnterEvent;

    public bool onCollisionExit;
    public AudioEvent collisionExitEvent;

    public bool onTriggerEnter;
    public AudioEvent triggerEnterEvent;

    public bool onTriggerExit;
    public AudioEvent triggerExitEvent;

    public bool toggleAudioSetOverride = false;
    /// <summary>
    /// Collision sounds need an absolute impact strength strictly greater than this, so with the
    /// default a hit of exactly 1 stays silent.
    /// </summary>
    public float hitPowerTriggerLimit = 1;

    /// <summary>
    /// Shared by all collision and trigger callbacks, and cleared by WaitBeforePlay and OnDisable.
    /// </summary>
    private bool ableToPlay = true;

    /// <summary>
    /// Neither ableToPlay nor the layer mask is checked here, so the start sound plays regardless
    /// of them.
    /// </summary>
    void Start() {
        if(onStart) {
            PlayOnTrigger(startEvent, transform);
        }
    }

    void OnEnable() {
        ableToPlay = true; // the cooldown that OnDisable cut short is over
        if(onEnable) {
            PlayOnTrigger(enableEvent, transform);
        }
    }

    void OnDisable() {
        // Collision and trigger callbacks stay blocked while disabled; OnEnable lifts the block,
        // since Unity stops the cooldown coroutine on disable.
        ableToPlay = false;
    }

    /// <summary>
    /// Each play starts a new instance of this coroutine, and an instance that is already running
    /// keeps going.
    /// </summary>
    IEnumerator WaitBeforePlay(float t) {
        ableToPlay = false;
        yield return new WaitForSeconds(t);
        ableToPlay = true;
    }

    void OnCollisionEnter(Collision collision) {
        // The OR leaves the mask unchanged only if the other object's layer bit is already set.
        // For a mask of 10 (layers 1 and 3), layer 3 adds bit 8 and 10 | 8 is still 10, so it
        // passes; layer 2 adds 4, giving 14, so it fails.
        if(onCollisionEnter && ableToPlay && reactionLayer == (reactionLayer | (1 << collision.gameObject.layer))) {
            // Impact strength is the closing speed along the first contact normal times the other
            // body's mass, or this object's own when the other has no Rigidbody (a static wall).
            // For example, a speed of 3 along the normal on a 2 kg body gives 6. Its sign depends
            // on the normal's direction, so the limit below compares the absolute value.
            float hitPower = Vector3.Dot(collision.contacts[0].normal, collision.relativeVelocity) * (collision.rigidbody != null ? collision.rigidbody : GetComponent<Rigidbody>()).mass;

            if(Mathf.Abs(hitPower) > hitPowerTriggerLimit) {
                PlayOnCollision(collisionEnterEvent, collision);
            }
        }
    }

    void OnCollisionExit(Collision collision) {
        if(onCollisionExit && ableToPlay && reactionLayer == (reactionLayer | (1 << collision.gameObject.layer))) {
            // This uses this object's own Rigidbody mass, when it has one, rather than the other
            // body's mass used on enter. An exit usually reports no contact point, so then the
            // whole relative speed counts.
            float speed = collision.contacts.Length > 0 ? Vector3.Dot(collision.contacts[0].normal, collision.relativeVelocity) : collision.relativeVelocity.magnitude;
            float hitPower = speed * (GetComponent<Rigidbody>() != null ? GetComponent<Rigidbody>() : collision.rigidbody).mass;

            if(Mathf.Abs(hitPower) > hitPowerTriggerLimit) {
                PlayOnCollision(collisionExitEvent, collision);
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        if(onTriggerEnter && ableToPlay && reactionLayer == (reactionLayer | (1 << other.gameObject.layer))) {
            PlayOnTrigger(triggerEnterEvent, other.transform);
        }
    }

    void OnTriggerExit(Collider other) {
        if(onTriggerExit && ableToPlay && reactionLayer == (reactionLayer | (1 << other.gameObject.layer))) {
            PlayOnTrigger(triggerExitEvent, other.transform);
        }

    }

    /// <summary>
    /// Returns early with a warning when clipName is null or empty, so no cooldown starts in that
    /// case. FollowCollider passes the other object's transform, FollowThis this object's
    /// transform, HitPosition the first contact point, and the None branch passes no position when
    /// uncapped.
    /// </summary>
    void PlayOnCollision(AudioEvent audioEvent, Collision collision) {
        if (string.IsNullOrEmpty(audioEvent.clipName)) {
            Debug.LogWarning("AudioEventTrigger, clipName cannot be played because is null.");
            return;
        }

        AudioSet currentAudioSetOverride;
        if (audioEvent.toggleAudioSetOverride) {
            currentAudioSetOverride = audioEvent.audioSetOverride;
        } else {
            currentAudioSetOverride = null;
        }

        switch (audioEvent.emitSoundAt) {
            case AudioEmitterOption.FollowCollider:
                if(audioEvent.maxCapped == 0) {
                    AudioLogic.Play(audioEvent.clipName, collision.transform, 0f, false, currentAudioSetOverride);
                } else {
                    AudioLogic.PlayCapped(audioEvent.maxCapped, audioEvent.clipName, collision.transform, 0f, false, currentAudioSetOverride);
                }
                // In every branch the cooldown starts after the play call. An emitSoundAt value
                // that matches no case plays nothing and starts no cooldown.
                StartCoroutine(WaitBeforePlay(waitBeforePlayAgain));
                break;

            case AudioEmitterOption.FollowThis:
                if(audioEvent.maxCapped == 0) {
                    AudioLogic.Play(audioEvent.clipName, transform, 0f, false, currentAudioSetOverride);
                } else {
                    AudioLogic.PlayCapped(audioEvent.maxCapped, audioEvent.clipName, transform, 0f, false, currentAudioSetOverride);
                }
                StartCoroutine(WaitBeforePlay(waitBeforePlayAgain));
                break;

            case AudioEmitterOption.HitPosition:
                if(audioEvent.maxCapped == 0) {
                    // With no contact point (an exit), this plays at this object's position.
                    AudioLogic.Play(audioEvent.clipName, collision.contacts.Length > 0 ? collision.contacts[0].point : transform.position, 0f, false, currentAudioSetOverride);
                } else {
                    AudioLogic.PlayCapped(audioEvent.maxCapped, audioEvent.clipName, collision.transform, 0f, false, currentAudioSetOverride);
                }
                StartCoroutine(WaitBeforePlay(waitBeforePlayAgain));
                break;

            case AudioEmitterOption.None:
                if(audioEvent.maxCapped == 0) {
                    AudioLogic.Play(audioEvent.clipName, 0f, false, currentAudioSetOverride);
                } else {
                    AudioLogic.PlayCapped(audioEvent.maxCapped, audioEvent.clipName, collision.transform, 0f, false, currentAudioSetOverride);
                }
                StartCoroutine(WaitBeforePlay(waitBeforePlayAgain));
                break;
        }
    }

    /// <summary>
    /// Follows the same steps as PlayOnCollision but has no cap check: maxCapped is ignored here
    /// and every branch calls AudioLogic.Play. When called from Start or OnEnable, other is this
    /// object's own transform, so FollowCollider and FollowThis pass the same transform.
    /// </summary>
    void PlayOnTrigger(AudioEvent audioEvent, Transform other) {
        if (string.IsNullOrEmpty(audioEvent.clipName)) {
            Debug.LogWarning("AudioEventTrigger, clipName cannot be played because is null.");
            return;
        }

        AudioSet currentAudioSetOverride;
        if (audioEvent.toggleAudioSetOverride) {
            currentAudioSetOverride = audioEvent.audioSetOverride;
        } else {
            currentAudioSetOverride = null;
        }

        switch (audioEvent.emitSoundAt) {
            case AudioEmitterOption.FollowCollider:
                AudioLogic.Play(audioEvent.clipName, other.transform, 0f, false, currentAudioSetOverride);
                StartCoroutine(WaitBeforePlay(waitBeforePlayAgain));
                break;

            case AudioEmitterOption.FollowThis:
                AudioLogic.Play(audioEvent.clipName, transform, 0f, false, currentAudioSetOverride);
                StartCoroutine(WaitBeforePlay(waitBeforePlayAgain));
                break;

            case AudioEmitterOption.HitPosition:
                // A trigger gives no contact point, so HitPosition uses this object's current
                // position, passed as a value rather than as a transform.
                AudioLogic.Play(audioEvent.clipName, transform.position, 0f, false, currentAudioSetOverride);
                StartCoroutine(WaitBeforePlay(waitBeforePlayAgain));
                break;

            case AudioEmitterOption.None:
                AudioLogic.Play(audioEvent.clipName, 0f, false, currentAudioSetOverride);
                StartCoroutine(WaitBeforePlay(waitBeforePlayAgain));
                break;
        }
    }
}
