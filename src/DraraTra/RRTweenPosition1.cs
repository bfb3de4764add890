/*
 * Tweens a RectTransform's anchored position. Going forward it moves toward targetPosition, and
 * going backward toward startPosition. Each leg records the per-axis distance when it starts.
 * Every frame it moves a share of that distance equal to unscaled frame time divided by the leg
 * length, so the leg takes about that many seconds.
 */
using UnityEngine;

namespace DraraTra
{
    public class RRTweenPosition1:RRTweenBase 
    {
        public Vector2 startPosition;
        public Vector2 targetPosition;

        private Vector2 deltaVector;
        private Vector2 targetVectorActual;
        protected override bool UpdateTween(float _seconds)
        {
            // Example: a delta of (300, 0) over a 1.5 s leg with 0.02 s frames gives a scalar of
            // about 0.0133, so each step moves 4 units on x.
            float scalar = Time.unscaledDeltaTime / _seconds;
            Vector2 move = new Vector2(scalar * deltaVector.x, scalar * deltaVector.y);

            // A step over 40 units on either axis is cut down to 40 on the longer axis, keeping the
            // direction.
            if (move.x > 40 || move.y > 40)
            {
                Debug.Log("tween pos - check max delta - delta X : "+move.x+" delta Y " + move.y);
                move = move * (40 / Mathf.Max(move.x, move.y));
            }

            RectTransform uimg = GetComponent<RectTransform>();

            if (uimg != null)
            {
                // MoveTowards stops exactly on the target and never overshoots, which lets the
                // distance check below reach zero.
                float posX = Mathf.MoveTowards(uimg.anchoredPosition.x, targetVectorActual.x, move.x);
                float posY = Mathf.MoveTowards(uimg.anchoredPosition.y, targetVectorActual.y, move.y);

                uimg.anchoredPosition = new Vector2(posX, posY);
            }

            if (Vector2.Distance(targetVectorActual, uimg.anchoredPosition) == 0)
            {
                return true;
            }
            return false;
        }

        protected override void InitializeTweenForward()
        {
            targetVectorActual = targetPosition;
            RectTransform uimg = GetComponent<RectTransform>();
            if (uimg != null)
            {
                // Absolute values suffice because MoveTowards picks the direction itself and only
                // needs a non-negative step size.
                deltaVector = new Vector2(Mathf.Abs(uimg.anchoredPosition.x - targetVectorActual.x), Mathf.Abs(uimg.anchoredPosition.y - targetVectorActual.y));
            }
        }

        protected override void InitializeTweenBackward()
        {
            targetVectorActual = startPosition;
            RectTransform uimg = GetComponent<RectTransform>();
            if (uimg != null)
            {
                deltaVector = new Vector2(Mathf.Abs(uimg.anchoredPosition.x - targetVectorActual.x), Mathf.Abs(uimg.anchoredPosition.y - targetVectorActual.y));
            }
        }
    }
}
