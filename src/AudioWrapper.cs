/*
 * Keeps an AudioClip with its loop flag and fade time, and wraps it in a ClipAudio built on first
 * request.
 */
using UnityEngine;

public class AudioWrapper
{
    private AudioClip clip;
    private ClipAudio clipAudio;
    private bool loop;
    private float fadeTime;
    /// <summary>
    /// Stays -1 until a caller assigns it through IdClip.
    /// </summary>
    private int idClip = -1;

    public AudioWrapper(AudioClip _clip, bool _loop, float _fadeTime = 0.0f){
        clip = _clip;
        loop = _loop;
        fadeTime = _fadeTime;
    }

    public int IdClip{
        get{
            return idClip;
        }
        set{
            idClip = value;
        }
    }
    public bool Loop{
        get{
            return loop;
        }
    }
    public float FadeTime{
        get{
            return fadeTime;
        }
    }
    public ClipAudio getClipAudio(){
        // Built only once; later calls return the same ClipAudio.
        if(clipAudio == null){
            clipAudio = new ClipAudio();
            clipAudio.audioClip = clip;
        }
        return clipAudio;
    }

}
