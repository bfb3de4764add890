/*
 * Toggles a set of RRTweenBase tweens between their forward and backward states on each button
 * press. OnEnable rebuilds the list from every RRTweenBase on each listed object.
 * OnButtonShowButtons flips the state and starts each tween with no delay.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DraraTra{
	public class SettingsUIButton : MonoBehaviour {

		//insert any object you want to slide using tween
		public GameObject[] tweensPositionObjects;
		private bool gonnaBeVisibile = false;
		private List<RRTweenBase> tweens;

		void OnEnable(){
			tweens = new List<RRTweenBase>();

			foreach (GameObject myComponentHolder in tweensPositionObjects) {
				RRTweenBase[] tweenBase = myComponentHolder.GetComponents<RRTweenBase>();

				foreach (RRTweenBase element in tweenBase) {
					tweens.Add (element);
				}
			}
		}

		public void OnButtonShowButtons(){
			gonnaBeVisibile = !gonnaBeVisibile;
			for (int i = 0; i < tweens.Count; i++){
				
				//platform
				if (tweens[i].gameObject.tag.CompareTo(RRKeys.TAG_IOS_ONLY) == 0 && Application.platform == RuntimePlatform.Android){
					continue;
				}

				if(gonnaBeVisibile){
					tweens[i].StartTweenForward(0f);
				}else{
					tweens[i].StartTweenBackward(0f);
				}
			}
		}
	}
}
