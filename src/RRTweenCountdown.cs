using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// A countdown that does not depend on a tween. Each number shrinks its text's max size, then
/// resets it, and afterwards the notify method is called and the object hides.
/// </summary>
public class RRTweenCountdown : MonoBehaviour {

    public Text countdownText;
    public GameObject notifyObject;
    public string notifyMethod;

    private int maxSizeStart;
    private int maxSizeTarget;

    private bool startTween = false;
    private bool doingTween = false;

    private float timeForNumber = 1.0f;


    public void StartContinueCountdown()
    {
        // The object is activated before StartCoroutine, because a coroutine cannot start on an
        // inactive object.
        gameObject.SetActive(true);
        startTween = true;
        StartCoroutine("CountdownRoutine");
    }

    void Update()
    {
        if(startTween)
        {
            InitPulseNumber();
        }

        if(doingTween)
        {
        }
    }

    void InitPulseNumber()
    {
        // Update runs this once per start, so each run lowers resizeTextMaxSize by 20 before the
        // countdown adds it back.
        countdownText.resizeTextMaxSize -= 20;
        maxSizeStart = countdownText.resizeTextMaxSize;
        maxSizeTarget = countdownText.resizeTextMaxSize + 50;

        startTween = false;
        doingTween = true;
    }

    void PulseNumber()
    {
        countdownText.resizeTextMaxSize = (int)(Mathf.Lerp(countdownText.resizeTextMaxSize, maxSizeTarget, 1));
    }

    IEnumerator CountdownRoutine()
    {
        int countNumber = 3;
        while (countNumber > 0)
        {
            countdownText.text = "" + countNumber;
            // 20 steps of 2 at about 0.033s each: roughly 0.66s per number and a 40 shrink, which
            // the following +40 resets.
            for (int i = 0; i < 20; i++)
            {
                countdownText.resizeTextMaxSize -= 2;
                yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.033f));
            }
            countdownText.resizeTextMaxSize += 40;
            countNumber--;
        }
        // Net change per run: -20 + 3×0 + 20 = 0, so each run starts from the same size.
        countdownText.resizeTextMaxSize += 20;
        countdownText.text = "GO!";
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.4f));

        notifyObject.SendMessage(notifyMethod);
        gameObject.SetActive(false);
    }
}
