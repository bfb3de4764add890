/*
 * Scales a RectTransform's x and y from startScale to targetScale, frame by frame in Update with
 * unscaled time, then calls each notifier by name. ActiveTweenScale raises startTween at once or
 * after a real-time delay. The flags then run in order start, doing, finish, and all three may
 * pass within a single Update.
 */
using UnityEngine;
using System.Collections;

namespace DraraTra{
	public class RRTweenScale : MonoBehaviour {

		public TweenNotifier[] notifiers;
		
		public Vector3 startScale;
		public Vector3 targetScale;
		
		public float seconds = 0.72f; //if scale from 0 to 1
		private RectTransform myRectTransform;
		
		private bool startTween = false;
		private bool doingTween = false;
		private bool finishTween = false;
		
		// Use this for initialization
		void Start () {
			
		}
		
		public void ActiveTweenScale(float _delay = 0f){
			if (_delay == 0f) {
				startTween = true;
			} else {
				StartCoroutine ("ActivateWithDelay", _delay);
			}
		}
		
		IEnumerator ActivateWithDelay(float _delay){
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(_delay));
			
			startTween = true;
		}
		
		// Update is called once per frame
		void Update () {
			if(startTween){
				StartTween ();
			}
			
			if(doingTween){
				DoTween();
			}
			
			if(finishTween){
				EndTween();
			}
		}
		
		void StartTween(){
			myRectTransform = this.GetComponent<RectTransform>();
			
			// With no RectTransform, startTween stays true, so the error is logged again every
			// frame.
			if(myRectTransform == null){
				Debug.LogError("myRectTransform NOT found");
			}else{
				myRectTransform.localScale = new Vector3(startScale.x, startScale.y, startScale.z);
				
				startTween = false;
				doingTween = true;
			}
			
		}
		
		void DoTween(){
			// Each axis moves at |target - start| / seconds per second, so both axes arrive
			// together after seconds. For example, going from 0 to 1 in 0.72 s, a 0.02 s frame
			// moves 0.0278.
			float deltaX = (Time.unscaledDeltaTime / seconds) * Mathf.Abs(targetScale.x - startScale.x);
			float newX = Mathf.MoveTowards(myRectTransform.localScale.x, targetScale.x, deltaX);
			
			float deltaY = (Time.unscaledDeltaTime / seconds) * Mathf.Abs(targetScale.y - startScale.y);
			float newY = Mathf.MoveTowards(myRectTransform.localScale.y, targetScale.y, deltaY);
			
			myRectTransform.localScale = new Vector3(newX,newY, myRectTransform.localScale.z);
			
			// The exact float comparison works because MoveTowards returns the target itself once
			// it is within one step.
			if(targetScale.x == newX && targetScale.y == newY){
				doingTween = false;
				finishTween = true;
			}
		}
		
		void EndTween(){
			// Each notifier's methodToCall is invoked through SendMessage on its objectToNotify.
			foreach(TweenNotifier tween in notifiers){
				tween.objectToNotify.SendMessage(tween.methodToCall);
			}
			
			finishTween = false;
		}
	}
}
