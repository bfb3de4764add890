/*
 * Slides a UI panel down into place whenever the object is enabled with slideDown set, and back up
 * before it is deactivated. On first enable it caches the child Text and Image components and puts
 * the first child's RectTransform at (0, 1500); the SlideDown coroutine then moves it to (0, 0)
 * over timeToFinish seconds of real time. RunSlideUp reverses the motion and deactivates the
 * object, and OnDisable resets the position so the next enable slides again. Locking the buttons
 * through the UI controller is optional and is tracked by a flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class FadeInUI : MonoBehaviour {

    /*
     * These are used to get the references when the component is activated.
     * The component is activated when slideDown is true.
     */
    private Text[] texts;
    private Image[] images;
    /// <summary>
    /// Controller given to every Animator that initAnimator adds; triggerFade fires its "FadeIn"
    /// trigger.
    /// </summary>
    public RuntimeAnimatorController animatorUI;

    /*
     * These storage the starting values for the slideDown.
     */
    private Vector2 startMinPos, startMaxPos;
    private RectTransform rectT;
    /// <summary>
    /// Anchored end points of the slide: startPosition is 1500 units above targetPosition (0, 0).
    /// </summary>
    private Vector2 targetPosition, startPosition;
    public bool slideDown = true;
    /// <summary>
    /// Slide length in Time.realtimeSinceStartup seconds, so it is unaffected by Time.timeScale.
    /// </summary>
    public float timeToFinish = 0.8f;
    public bool slideUp = false;
    public bool disableButtonOnSlide = false;

    /*
     * Used for initialization. There's no possibility to use the Awake and 
     * Start because OnEnable occurs before it.
     */

    private bool initRefBool = false;
    private bool initAnimatorBool = false;
    private bool initialized = false;
    private bool buttonsDisabledBySlide = false;	//SlideDown turned the buttons off and has not turned them on yet

    /// <summary>
    /// References and the start position must be set before SlideDown reads rectT; with slideDown
    /// false nothing here runs.
    /// </summary>
    private void OnEnable()
    {
        if(slideDown)
        {
            initReferences();
            InitVector();
            StartCoroutine("SlideDown");
        }
    }

    /// <summary>
    /// Puts the panel back at its start position so the next enable slides it down again; buttons
    /// that a slide cut short had disabled are turned back on.
    /// </summary>
    private void OnDisable()
    {
        if(slideDown)
        {
            if(buttonsDisabledBySlide)
            {
                buttonsDisabledBySlide = false;
                IZSingleton<DraraTra.UIController>.Instance.rrUIHandler.EnableButtons(true);
            }
            ResetSlideDown();
        }
    }

    /// <summary>
    /// Deactivating, either directly or at the end of SlideUp, runs OnDisable, which resets the
    /// panel.
    /// </summary>
    public void RunSlideUp()
    {
        if(slideUp)
        {
            StartCoroutine("SlideUp");
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Caches once, so children added later are missed; GetComponentsInChildren includes this
    /// object and, by default, skips inactive children.
    /// </summary>
    private void initReferences() 
    {
        if(!initRefBool)
        {
            texts = gameObject.GetComponentsInChildren<Text>();
            images = gameObject.GetComponentsInChildren<Image>();
            initRefBool = true;
        }
    }

    /// <summary>
    /// Needs initReferences first; adds an unscaled-time Animator using animatorUI only to Text and
    /// Image objects that have none, leaving existing Animators untouched.
    /// </summary>
    private void initAnimator()
    {
        if(!initAnimatorBool)
        {
            foreach (Text t in texts)
            {
                Animator anim = t.gameObject.GetComponent<Animator>();
                if(anim == null)
                {
                    anim = t.gameObject.AddComponent<Animator>();
                    anim.runtimeAnimatorController = animatorUI;
                    anim.updateMode = AnimatorUpdateMode.UnscaledTime;
                }
            }

            foreach (Image img in images)
            {
                Animator anim = img.gameObject.GetComponent<Animator>();
                if (anim == null)
                {
                    anim = img.gameObject.AddComponent<Animator>();
                    anim.runtimeAnimatorController = animatorUI;
                    anim.updateMode = AnimatorUpdateMode.UnscaledTime;
                }
            }

            initAnimatorBool = true;
        }
    }

    private void triggerFade()
    {
        foreach (Text t in texts)
        {
            Animator anim = t.gameObject.GetComponent<Animator>();
            if (anim != null)
            {
                anim.SetTrigger("FadeIn");
            }
        }

        foreach (Image img in images)
        {
            Animator anim = img.gameObject.GetComponent<Animator>();
            if (anim != null)
            {
                anim.SetTrigger("FadeIn");
            }
        }
    }

    /// <summary>
    /// Runs once, so the snap to startPosition happens only on the first enable; later enables rely
    /// on ResetSlideDown from OnDisable. Requires at least one child.
    /// </summary>
    private void InitVector()
    {
        if(!initialized)
        {
            GameObject obj = transform.GetChild(0).gameObject;
            rectT = obj.GetComponent<RectTransform>();
            targetPosition = new Vector2(0, 0);
            startPosition = new Vector2(0, 1500);

            rectT.anchoredPosition = new Vector2(startPosition.x, startPosition.y);

            initialized = true;
        }
    }

    private void ResetSlideDown()
    {
        rectT.anchoredPosition = new Vector2(startPosition.x, startPosition.y);
    }

    IEnumerator SlideUp()
    {
        float time = Time.realtimeSinceStartup;
        float deltaTime = Time.realtimeSinceStartup - time;

        while (deltaTime <= timeToFinish)
        {
            // Lerps from the current position, not the start, by elapsed/duration, so the motion
            // eases out: at half time each step covers half the remaining distance.
            rectT.anchoredPosition = Vector2.Lerp(rectT.anchoredPosition, startPosition, deltaTime / timeToFinish);
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.005f));
            deltaTime = Time.realtimeSinceStartup - time;
        }

        // The loop can end short of the start, so the panel snaps there before deactivating.
        rectT.anchoredPosition = new Vector2(startPosition.x, startPosition.y);
        gameObject.SetActive(false);
    }

    IEnumerator SlideDown()
    {
        if(disableButtonOnSlide)
        {
            // Buttons are disabled during the slide and turned back on when SlideDown completes, or
            // by OnDisable if the object is disabled mid-slide.
            IZSingleton<DraraTra.UIController>.Instance.rrUIHandler.EnableButtons(false);
            buttonsDisabledBySlide = true;
        }

        float time = Time.realtimeSinceStartup;
        float deltaTime = Time.realtimeSinceStartup - time;

        while (deltaTime <= timeToFinish)
        {
            rectT.anchoredPosition = Vector2.Lerp(rectT.anchoredPosition, targetPosition, deltaTime / timeToFinish);
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.005f));
            deltaTime = Time.realtimeSinceStartup - time;
        }

        rectT.anchoredPosition = targetPosition;

        if(disableButtonOnSlide)
        {
            IZSingleton<DraraTra.UIController>.Instance.rrUIHandler.EnableButtons(true);
            buttonsDisabledBySlide = false;
        }
    }

    /// <summary>
    /// Each pass adds 6 to count below 100, 3 below 200 and 1 after that, so alpha runs 5/255,
    /// 11/255, ... quickly at first and then slowly, ending at 254/255.
    /// </summary>
    IEnumerator FadeInEffect()
    {
        float alpha = 0.0f;
        int count = 0;

        do
        {
            if(count < 100)
            {
                count += 3;
            } 
            if(count < 200)
            {
                count += 2;
            }

            alpha = count / 255.0f;

            handleAlpha(alpha);
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.005f));
            count += 1;
        }
        while (count < 255);
    }

    /// <summary>
    /// Changes only alpha, keeping each colour's RGB; needs initReferences first, and the default 0
    /// makes everything transparent.
    /// </summary>
    private void handleAlpha(float value = 0.0f)
    {
        foreach (Text t in texts)
        {
            t.color = new Color(t.color.r, t.color.g, t.color.b, value);
        }

        foreach (Image img in images)
        {
            img.color = new Color(img.color.r, img.color.g, img.color.b, value);
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
