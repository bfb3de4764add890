/*
 * Moves a UI element's anchored position to a target over a set number of real seconds, using a
 * coroutine that keeps running when time scale is zero, and can also fade its Image alpha. A
 * CallTweenPosition overload copies its arguments into fields and starts TweenPositionRoutine by
 * name, and the routine reads those fields. isTweening turns away new calls until the routine
 * ends. While moving, the Button and the Image raycast are switched off; at the end activeAtEnd
 * decides whether they come back on. The references are fetched in Start, so calls made before
 * Start has run find them null.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace DraraTra{
	public class RRTweenPosition : MonoBehaviour{
		
		private Vector3 startPosition;
		private Vector2 targetPosition;
		private float tweenTime;
		private RectTransform myRectT;
		private Image myImg;
		private Button myButton;

		private bool usingStartPosition = false;
		private bool activeAtEnd = false;
		private bool tweenAlsoAlpha = false;
		private bool isTweening = false;

		// Use this for initialization
		void Start(){
			myRectT = this.GetComponent<RectTransform>();
			myImg = this.GetComponent<Image>();
			myButton = this.GetComponent<Button>();
		}

		/// <summary>
		/// A call made during a move is dropped entirely, so its arguments are never stored.
		/// </summary>
		public void CallTweenPosition(Vector2 _targetPosition, float _tweenTime, bool _activeAtEnd, bool _tweenAlsoAlpha){

			if(isTweening){
				Debug.Log("It is still tweening");
				return;
			}

            targetPosition = _targetPosition;
            tweenTime = _tweenTime;
            activeAtEnd = _activeAtEnd;
            tweenAlsoAlpha = _tweenAlsoAlpha;
			StartCoroutine("TweenPositionRoutine");
		}

		/// <summary>
		/// The start position is set only when no move is running. The overload then delegates, so
		/// the element first jumps to it and then moves to the target.
		/// </summary>
		public void CallTweenPosition(Vector2 _startPosition, Vector2 _targetPosition, float _tweenTime, bool _activeAtEnd, bool _tweenAlsoAlpha){

			if(isTweening){
				Debug.Log("It is still tweening");
				return;
			}

            startPosition = _startPosition;
            usingStartPosition = true;
            CallTweenPosition(_targetPosition, _tweenTime, _activeAtEnd, _tweenAlsoAlpha);
		}

		IEnumerator TweenPositionRoutine(){

			//do not interact ui while tweening
			isTweening = true;

			if(usingStartPosition){
				// startPosition is a Vector3 but anchoredPosition is a Vector2, so z is dropped
				// here.
				myRectT.anchoredPosition = startPosition;
			}

			//TWEEEN!

			//time
			float startTime = Time.realtimeSinceStartup;
			float passedTime = Time.realtimeSinceStartup - startTime;

			//space traveled
			float spaceTraveledTotal = Vector2.Distance(myRectT.anchoredPosition, targetPosition);
			float timeOfRoutine = 0.005f; //use delta time (that is unstable) to have smooth movement

			//math
			float deltaTime = 0f;
			float deltaTimeNow = Time.realtimeSinceStartup;
			// The first step assumes timeOfRoutine has passed. After each wait, the step is total
			// distance times the measured elapsed time divided by tweenTime, so speed stays at
			// distance/tweenTime even when waits run long. For example, 300 units in 0.3 s gives a
			// first step of 300*0.005/0.3 = 5 units.
			float spaceTraveledNow = spaceTraveledTotal*timeOfRoutine / tweenTime; //i'll have to travel spaceTraveledNow in timeOfRoutine seconds

			myButton.interactable = false;
			myImg.raycastTarget = false;

			//the move
			while(passedTime <= tweenTime){
                //calculate alpha
                if(tweenAlsoAlpha){
					// Alpha is linear in elapsed time. For example, 0.1 s into a 0.3 s tween gives
					// 0.667 when disappearing and 0.333 when appearing.
					if(!activeAtEnd){
						//disappearing
						myImg.color = new Color(myImg.color.r,myImg.color.g,myImg.color.b, (tweenTime-passedTime)/tweenTime);
					}else{
						//appearing
						myImg.color = new Color(myImg.color.r,myImg.color.g,myImg.color.b, passedTime/tweenTime);
					}
				}

				//move
				myRectT.anchoredPosition = Vector2.MoveTowards(myRectT.anchoredPosition, targetPosition,spaceTraveledNow );

				// An exact arrival ends the loop early; otherwise it ends once passedTime exceeds
				// tweenTime, and the snap below covers any remaining gap.
				if(myRectT.anchoredPosition == targetPosition){
                    break;
				}

				//wait
				yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(timeOfRoutine));

				passedTime = Time.realtimeSinceStartup - startTime;
				deltaTime = Time.realtimeSinceStartup - deltaTimeNow;
				deltaTimeNow = Time.realtimeSinceStartup;

				//i'll have to travel 1f seconds
				//x travel spaceTraveledTotal/ e2 - e1
				spaceTraveledNow = spaceTraveledTotal*deltaTime / tweenTime;
            }

			//fix position at end (t = tweenTime)
			myRectT.anchoredPosition = targetPosition;
            // The final alpha, interactability and raycast state are set fully here, whatever the
            // loop reached.
            if (!activeAtEnd){
				if(tweenAlsoAlpha){
					myImg.color = new Color(myImg.color.r,myImg.color.g,myImg.color.b, 0f);
				}
				myButton.interactable = false;
				myImg.raycastTarget = false;
			}else{
				if(tweenAlsoAlpha){
					myImg.color = new Color(myImg.color.r,myImg.color.g,myImg.color.b, 1f);
				}
				myButton.interactable = true;
				myImg.raycastTarget = true;
			}

			isTweening = false;
			// The flag is cleared so that a later call to the short overload starts from wherever
			// the element is.
			usingStartPosition = false;
		}
	}
}
