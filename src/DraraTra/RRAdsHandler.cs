/*
 * Base policy that AdsController consults on whether to set up interstitials and banners, whether
 * to open an interstitial now, and when one has been shown. Each default logs an assertion and
 * answers yes, so a subclass is expected to override all four.
 */
using UnityEngine;

namespace DraraTra{
	public abstract class RRAdsHandler : MonoBehaviour {
		
		//======================================================================================
		// BASE
		//======================================================================================
		//--------------------------------------------------------------------------------------
		public virtual bool NeedOpenInterstitial(RRData rrData){
			Debug.LogAssertion("RRAdsHandler.NeedOpenInterstitial needs to be overriden");
			return true;
		}
		//--------------------------------------------------------------------------------------
		public virtual bool NeedShowBanner(RRData rrData){
			Debug.LogAssertion("RRAdsHandler.NeedShowBanner needs to be overriden");
			return true;
		}
		//--------------------------------------------------------------------------------------
		public virtual bool NeedShowInterstitial(RRData rrData){
			Debug.LogAssertion("RRAdsHandler.NeedShowInterstitial needs to be overriden");
			return true;
		}
		//--------------------------------------------------------------------------------------
		public virtual void InterstitialShownNotification(){
			Debug.LogAssertion("RRAdsHandler.InterstitialShownNotification needs to be overriden");
		}
	}
}
