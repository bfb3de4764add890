/*
 * Shows "Ready?" on a UI text, then counts 3, 2, 1 and "GO!", calling
 * RRTweenScale.ActiveTweenScale on the text for each step, and finally sends a configured message.
 * StartContinueCountdown begins the sequence and each TweenFinished call advances it one step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace DraraTra
{
    [System.Serializable]
    public class TweenNotifier
    {
        public GameObject objectToNotify;
        public string methodToCall;
    }

    public class RRHandleContinue : MonoBehaviour
    {
        public DraraTra.TweenNotifier notifier;
        public GameObject textObj;
        /// <summary>
        /// Number shown next; it is reset to 3 once the message is sent, so the sequence can be run
        /// again.
        /// </summary>
        private int countdown = 3;

        public void StartContinueCountdown()
        {
            textObj.SetActive(true);
            StartCoroutine("StartDelayed", 1.0f);
        }

        IEnumerator StartDelayed(float _delay)
        {
            textObj.transform.GetComponent<RectTransform>().localScale = new Vector3(0.5f, 0.5f, 1.0f);
            textObj.GetComponent<Text>().text = "Ready?";
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(_delay));
            textObj.transform.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
            textObj.GetComponent<Text>().text = "" + countdown;
            textObj.GetComponent<RRTweenScale>().ActiveTweenScale(0.2f);
        }

        /// <summary>
        /// Starting from 3, successive calls show 2, 1 and "GO!"; the fourth call resets the count
        /// to 3, sends the message and starts no further tween.
        /// </summary>
        public void TweenFinished()
        {
            countdown--;
            if (countdown > 0)
            {
                textObj.GetComponent<Text>().text = "" + countdown;
            }
            else if (countdown == 0)
            {
                textObj.GetComponent<Text>().text = "GO!";
            }
            else
            {
                countdown = 3;
                notifier.objectToNotify.SendMessage(notifier.methodToCall);
                return;
            }
            textObj.GetComponent<RRTweenScale>().ActiveTweenScale(0.0f);
        }
    }
}
