/*
 * Fades the alpha of this object's Image in or out. FadingIn and FadingOut set a target and a
 * flag, Update moves the alpha toward that target each frame through GeneralFade, and public flags
 * are set when each fade completes. FadingOut can wait out a delay in a coroutine first.
 * FadeInRoutine and FadeOutRoutine step the alpha in fixed increments instead. The Image is looked
 * up lazily wherever it is needed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FaderLogo : MonoBehaviour
{

    private Image logoImage;
    /// <summary>
    /// Distance between the current alpha and the target, recorded whenever a fade starts.
    /// </summary>
    private float alphaDelta;

    public float secondsIn = 1.0f;
    public float secondsOut = 1.0f;
    [HideInInspector]
    public bool logoShown = false;
    public bool logoDisappeared = false; // se oggetto è non attivo
    public bool logoDisappearing = false; // se il trigger del fade off è true

    /// <summary>
    /// Both fading flags are cleared only when a fade reaches its target; fadeInDone and
    /// fadeOutDone are never reset here.
    /// </summary>
    private bool fadingIn = false;
    public bool fadeInDone = false;

    private bool fadingOut = false;
    public bool fadeOutDone = false;

    /// <summary>
    /// Alpha that GeneralFade moves toward: 1 after FadingIn, 0 while fading out.
    /// </summary>
    private float targetAlpha = 0.0f;



    /// <summary>
    /// If both fades are flagged in one frame, the fade-in step runs first and the fade-out branch
    /// then resets the target to 0.
    /// </summary>
    void Update()
    {
        if (fadingIn)
        {
            if (GeneralFade(secondsIn))
            {
                fadeInDone = true;
                logoShown = true;
                fadingIn = false;
            }
        }

        if (fadingOut)
        {
            targetAlpha = 0.0f;
            if (GeneralFade(secondsOut))
            {
                fadeOutDone = true;
                logoDisappeared = true;
                fadingOut = false;
            }
        }
    }

    /// <summary>
    /// Returns true once alpha equals targetAlpha; MoveTowards lands exactly on the target, so the
    /// equality holds. Without an Image it returns false every frame.
    /// </summary>
    bool GeneralFade(float _seconds)
    {
        if (logoImage == null)
        {
            logoImage = GetComponent<Image>();
        }

        if (logoImage != null)
        {
            // Alpha step per frame: with secondsIn 1 at 60 fps, that is about 0.0167, so the fade
            // takes about 1s. If the step is over 0.5, for example after a frame hitch, it is held
            // at 0.5 so the fade cannot jump almost instantly.
            float value = Time.unscaledDeltaTime / _seconds * 1f;
            if (value > 0.5f)
            {
                value = 0.5f;
            }

            float _alpha = Mathf.MoveTowards(logoImage.color.a, targetAlpha, value);
            logoImage.color = new Color(logoImage.color.r, logoImage.color.g, logoImage.color.b, _alpha);
            if (_alpha == targetAlpha)
            {
                return true;
            }
        }

        return false;
    }

    public void FadingIn()
    {
        fadingIn = true;
        targetAlpha = 1.0f;

        if(logoImage == null)
        {
            logoImage = GetComponent<Image>();
        }

        if(logoImage != null)
        {
            alphaDelta = Mathf.Abs(logoImage.color.a - targetAlpha);
        }
    }

    /// <summary>
    /// Before the fade-in has finished, this cancels it and marks it done. A zero delay starts the
    /// fade-out at once; otherwise FadeOutDelayedRoutine sets the same state after the delay.
    /// </summary>
    public void FadingOut(float _delay = 0.0f)
    {
        if(!fadeInDone)
        {
            fadingIn = false;
            fadeInDone = true; // quello vero
        }

        if(_delay == 0.0f)
        {
            fadingOut = true;
            targetAlpha = 0.0f;

            if (logoImage == null)
            {
                logoImage = GetComponent<Image>();
            }

            if (logoImage != null)
            {
                alphaDelta = Mathf.Abs(logoImage.color.a - targetAlpha);
            }
        } else
        {
            StartCoroutine("FadeOutDelayedRoutine", _delay);
        }

    }

    IEnumerator FadeOutDelayedRoutine(float _seconds)
    {
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(_seconds));

        fadingOut = true;
        targetAlpha = 0.0f;

        if (logoImage == null)
        {
            logoImage = GetComponent<Image>();
        }

        if (logoImage != null)
        {
            alphaDelta = Mathf.Abs(logoImage.color.a - targetAlpha);
        }
    }

    /// <summary>
    /// Alpha goes 0, 11/255, 22/255 ... 253/255, since the loop adds 10 and the body adds 1.
    /// </summary>
    IEnumerator FadeInRoutine()
    {
        logoImage = GetComponent<Image>();
        if(logoImage != null)
        {
            for (int i = 0; i < 255; i += 10)
            {
                yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.001f));
                if (logoImage != null)
                {
                    logoImage.color = new Color(logoImage.color.r, logoImage.color.g, logoImage.color.b, i / 255.0f);
                }
                i += 1;
            }
        } else
        {
            Debug.Log("FaderLogo.FadeIn - ATTENZIONE logoImage è null");
            // Without an Image it still waits 0.5 s and then sets logoShown.
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.5f));
        }
        

        logoShown = true;
    }

    IEnumerator FadeOutRoutine()
    {
        if(logoImage == null)
        {
            logoImage = GetComponent<Image>();
        }

        if (logoImage != null)
        {
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1.50f));

            // After 1.5 s, alpha steps down by 11/255 at a time: 255, 244, ... 2/255.
            for (int i = 255; i > 0; i -= 10)
            {
                yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.001f));
                if (logoImage != null)
                {
                    logoImage.color = new Color(logoImage.color.r, logoImage.color.g, logoImage.color.b, i / 255.0f);
                }
                i -= 1;
            }
        } else
        {
            Debug.Log("FaderLogo.FadeOutRoutine - ATTENZIONE logoImage è null");
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.5f));
        }

        // The last step leaves 2/255, so alpha is forced to exactly 0.
        if (logoImage != null)
        {
            logoImage.color = new Color(logoImage.color.r, logoImage.color.g, logoImage.color.b, 0.0f);
        }

        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.2f));

        logoDisappeared = true;
    }
}
