/*
 * Default ad policy: no ads once the remove-ads purchase flag is set; otherwise it always wants a
 * banner and interstitial loading. An interstitial opens only after enough plays and enough time
 * since the last one was shown.
 */
using UnityEngine;

namespace DraraTra{
	public class DefaultAdsHandler : RRAdsHandler {

		/// <summary>
		/// Zero until the first interstitial is shown, so the first interval counts from game
		/// start.
		/// </summary>
		private float startPlayTime;
		public int playsBeforeInterstitial = 5;
		public float secondsBeforeInterstial = 90;

		private int actualPlaysBeforeInterstitial = 0;
		//======================================================================================
		// BASE
		//======================================================================================
		//--------------------------------------------------------------------------------------
		public override bool NeedOpenInterstitial(RRData rrData){

			if(rrData.GetValue<bool>(RRDataKeys.IN_APP_PURCHASE_REMOVE_ADS)){
				return false;
			}else{
				actualPlaysBeforeInterstitial++;
				
				// Each call counts a play. With the defaults, the fifth call at Time.time 100 with
				// startPlayTime 0 gives an elapsed time of 100, which is over 90, so the
				// interstitial opens. The count keeps rising until InterstitialShownNotification
				// resets it.
				if(actualPlaysBeforeInterstitial >= playsBeforeInterstitial && IsTimeBeforeInterstitialElapsed()){
					return true;
				}else{
					return false;
				}
			}
		}
		private bool IsTimeBeforeInterstitialElapsed(){
			float elapsedTime = Time.time - startPlayTime;
			if(elapsedTime > secondsBeforeInterstial){
				return true;
			}else{
				return false;
			}
		}
		//--------------------------------------------------------------------------------------
		public override bool NeedShowInterstitial(RRData rrData){
			if(rrData.GetValue<bool>(RRDataKeys.IN_APP_PURCHASE_REMOVE_ADS)){
				return false;
			}
			return true;
		}
		//--------------------------------------------------------------------------------------
		public override bool NeedShowBanner(RRData rrData){
			if(rrData.GetValue<bool>(RRDataKeys.IN_APP_PURCHASE_REMOVE_ADS)){
				Debug.Log("----->>> DON'T NEED ADS (ads purchased");
				return false;
			}
			return true;
		}

		public override void InterstitialShownNotification(){
			//=== reset to the counting start
			actualPlaysBeforeInterstitial = 0;
			startPlayTime = Time.time;
		}
	}
}
