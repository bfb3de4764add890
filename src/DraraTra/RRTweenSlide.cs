/*
 * Shows and hides this GameObject while sliding its first child's RectTransform between upPosition
 * and downPosition over real seconds. CompareUI shows the panel, sliding down from the up position
 * when slideDown is set. UnCompareUI hides it by the fadeOut style, and UnCompareImmediatelyUI
 * hides it at once. Every public method first caches the child's RectTransform through
 * InitReferences.
 */
using UnityEngine;
using System.Collections;

namespace DraraTra{
	public class RRTweenSlide : MonoBehaviour{
		
		private RectTransform rectT;
		
		//use a child as father of this component
		
		public bool slideDown = true;
		public bool slideUp = false;
		public FadeOutType fadeOut = FadeOutType.SlideUp;
		public enum FadeOutType{SlideUp,DisappearLater,Nothing}

        private bool initRefBool = false;

		public Vector2 downPosition = new Vector2(0f,0f);
		public Vector2 upPosition = new Vector2(0f,1500f);
		
		public float timeToGoDown = 0.3f; //for ex
		public float timeToGoUp = 0.2f;
		public float timeToDisappear = 0.1f;
		
		void InitReferences(){
            if (!initRefBool){
                // The lookup is done once and needs at least one child; the RectTransform moved is
                // the child's, not this object's.
                GameObject myBrotherObj = this.transform.GetChild(0).gameObject;
                rectT = myBrotherObj.GetComponent<RectTransform>();

                initRefBool = true;
            }
		}
		
		void SetManuallyPosition(bool _isDown){
			if(_isDown){
				rectT.anchoredPosition = new Vector2(downPosition.x, downPosition.y);
			}else{
				rectT.anchoredPosition = new Vector2(upPosition.x, upPosition.y);
			}
		}
		
		/// <summary>
		/// This object deactivates after timeToDisappear real seconds, and the child keeps its
		/// position.
		/// </summary>
		IEnumerator DisappearLater(){
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(timeToDisappear));
            gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Movement uses the same step scheme as the position tween. For example, sliding 1500
		/// units down in 0.3 s gives a first step of 1500*0.005/0.3 = 25 units, and later steps
		/// scale with the measured elapsed time.
		/// </summary>
		IEnumerator SlideRoutine(bool _isDown){
			
			Vector2 targetPosition = Vector2.zero;
			float targetTime = 0f;
			
			if(_isDown){
				targetPosition = downPosition;
				targetTime = timeToGoDown;
			}else{
				targetPosition = upPosition;
				targetTime = timeToGoUp;
			}
			
			
			//TWEEEN!
			
			//time
			float startTime = Time.realtimeSinceStartup;
			float passedTime = Time.realtimeSinceStartup - startTime;
			
			//space traveled
			float spaceTraveledTotal = Vector2.Distance(rectT.anchoredPosition, targetPosition);
			float timeOfRoutine = 0.005f; //use delta time (that is unstable) to have smooth movement
			
			//math
			float deltaTime = 0f;
			float deltaTimeNow = Time.realtimeSinceStartup;
			float spaceTraveledNow = spaceTraveledTotal*timeOfRoutine / targetTime; //i'll have to travel spaceTraveledNow in timeOfRoutine seconds
			
			
			//the move
			while(passedTime <= targetTime){
				
				//move
				rectT.anchoredPosition = Vector2.MoveTowards(rectT.anchoredPosition, targetPosition,spaceTraveledNow );
				
				if(rectT.anchoredPosition == targetPosition){
					break;
				}
				
				//wait
				yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(timeOfRoutine));
				
				passedTime = Time.realtimeSinceStartup - startTime;
				deltaTime = Time.realtimeSinceStartup - deltaTimeNow;
				deltaTimeNow = Time.realtimeSinceStartup;
				
				//i'll have to travel 1f seconds
				//x travel spaceTraveledTotal/ e2 - e1
				spaceTraveledNow = spaceTraveledTotal*deltaTime / targetTime;
			}
			
			//fix position at end (t = targetTime)
			rectT.anchoredPosition = targetPosition;
			
			//POST MODIFY
			if(_isDown){
				//nothing
			}else{
				// A slide up always ends with the panel hidden.
				gameObject.SetActive(false);
			}
			
		}
		
		public void CompareUI(){
			InitReferences();
			StopAllCoroutines();	//a slide up or a disappearing still running would hide the reopened panel
			
			// Without slideDown, the child is placed straight at the down position with no
			// animation.
			if (slideDown){
				SetManuallyPosition(false);
                gameObject.SetActive(true);
                StartCoroutine("SlideRoutine", true);
			}else{
				SetManuallyPosition(true);
                gameObject.SetActive(true);
            }
		}
		
		public void UnCompareUI(){
			InitReferences();
			
			switch(fadeOut){
			case FadeOutType.SlideUp:
				StartCoroutine("SlideRoutine",false);
				break;
			case FadeOutType.DisappearLater:
				StartCoroutine("DisappearLater");
				break;
			case FadeOutType.Nothing:
				// Nothing resets the child to the up position, so the next CompareUI with
				// slideDown starts from a consistent place.
				SetManuallyPosition(false);
                gameObject.SetActive(false);
                break;
			}
		}

        /// <summary>
        /// This hides the panel the same way as the Nothing style, whatever fadeOut is set to.
        /// </summary>
        public void UnCompareImmediatelyUI(){
            InitReferences();
            SetManuallyPosition(false);
            gameObject.SetActive(false);
        }
	}
}
