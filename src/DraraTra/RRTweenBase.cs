/*
 * Runs a two-direction tween from Update. A subclass sets up a leg in InitializeTweenForward or
 * InitializeTweenBackward. It then advances that leg in UpdateTween, which gets the leg's length
 * and returns true once finished. The Start methods either begin a leg at once or wait in a
 * coroutine and then call themselves again with zero delay. A zero-delay start of one direction
 * stops the other and marks it done. After a leg completes, the matching EndTween hook runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace DraraTra
{
    public abstract class RRTweenBase:MonoBehaviour 
    {
        /// <summary>
        /// Leg lengths passed to UpdateTween; RRTweenPosition1 divides the frame time by them to
        /// size each step.
        /// </summary>
        public float forwardLen = 1;
        public float backwardLen = 1;
        protected bool isTweeningForward = false;
        [HideInInspector]
        public bool isTweenForwardDone=false;
        protected bool isTweeningBackward = false;
        [HideInInspector]
        public bool isTweenBackwardDone=false;

        abstract protected bool UpdateTween(float _seconds);
        abstract protected void InitializeTweenForward();
        abstract protected void InitializeTweenBackward();

        void Update()
        {
            // Both legs are checked every frame, but a zero-delay start always clears the opposite
            // flag, so normally only one advances.
            if (isTweeningForward)
            {
                if (UpdateTween(forwardLen))
                {
                    isTweenForwardDone = true;
                    isTweeningForward = false;
                    EndTweenForward();
                }
            }

            if (isTweeningBackward)
            {
                if (UpdateTween(backwardLen))
                {
                    isTweenBackwardDone = true;
                    isTweeningBackward = false;
                    EndTweenBackward();
                }
            }
        }

        public void StartTweenForward(float _delay=0)
        {

            // With a delay, a running backward leg keeps going until the delayed routine makes the
            // zero-delay call that stops it.
            if (isTweeningBackward && _delay==0)
            {
                isTweeningBackward = false;
                isTweenBackwardDone = true;
            }

            if(_delay==0)
            {
                isTweeningForward = true;
                InitializeTweenForward();
            }
            else
            {
                // Each delayed call starts its own routine by name, so two delayed calls start the
                // forward leg twice.
                StartCoroutine("StartTweenForwardDelayedRoutine", _delay);
            }
        }

        IEnumerator StartTweenForwardDelayedRoutine(float _seconds)
        {
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(_seconds));
            StartTweenForward();
        }

        public void StartTweenBackward( float _delay = 0)
        {
            if (isTweeningForward && _delay==0)
            {
                isTweeningForward = false;
                isTweenForwardDone = true;
            }

            if (_delay == 0)
            {
                isTweeningBackward = true;
                InitializeTweenBackward();
            }
            else
            {
                StartCoroutine("StartTweenBackwardDelayedRoutine", _delay);
            }
        }

        IEnumerator StartTweenBackwardDelayedRoutine(float _seconds)
        {
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(_seconds));
            StartTweenBackward();
        }

        virtual protected void EndTweenForward()
        { }

        virtual protected void EndTweenBackward()
        {
        }
    }
}
