/*
 * Decides when to load and show interstitials, banners and rewarded videos, and turns their
 * outcomes into events and analytics hits. OnInitData stores the data and starts setup, which runs
 * CanInitAds now if the internet is up and again on later connectivity callbacks. Interstitials
 * and banners go through RRSocial, while rewarded video goes through Unity Ads. A state change may
 * call OnMayOpenAds, which asks the RRAdsHandler whether to open an interstitial and then runs a
 * coroutine to show it; a checkpoint's answer starts the video coroutine instead. Each open sets
 * showingAds and each close clears it, so the matching open and close events are raised once per
 * pair.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace DraraTra{
	[Prefab("AdsController")]
	public class AdsController : IZSingleton<AdsController> {

		/// <summary>
		/// Chosen in the inspector; Init falls back to an RRAdsHandler on the same object, then to
		/// a newly added DefaultAdsHandler.
		/// </summary>
		public RRAdsHandler adsHandler;
		private GameState adsGameState;

		//=== banner
		private int bannerId;

		private RRData rrData;
		public bool printLog = false;
		public bool testingMode = false;

		/// <summary>
		/// Shared by interstitials and videos: CallOpenInterstitial and CallOpenAds set it, and the
		/// close calls clear it, raising their close event only while it is true.
		/// </summary>
		private bool showingAds = false;
		/// <summary>
		/// True from an interstitial load callback until the next close or load failure; it lets
		/// the show routine proceed even when internetAvailable is false.
		/// </summary>
		private bool Ads_Interstitial_Available = false;
		/// <summary>
		/// Kept in step by the connectivity callbacks CanInitAds and CannotInitAds.
		/// </summary>
		private bool internetAvailable = false;

		public event GameNotification OpenAdsEvent;
		public event GameNotification CloseAdsEvent;
		public event GameNotification OpenInterstitialEvent;
		public event GameNotification CloseInterstitialEvent;
		public event GameAdsCheckpointResult AdsCheckpointResultEvent;
		public event AnalyticsEventHit AnalyticsAdsEvent;

		//======================================================================================
		// INIT
		//======================================================================================
		public override void Init (){
			adsGameState = GameState.Splashscreen;
			
			//===>>> use adsHandler set in the inspector or default
			if(adsHandler == null){
				adsHandler =  GetComponent<RRAdsHandler>();
				if(adsHandler == null){
					adsHandler = gameObject.AddComponent<DefaultAdsHandler>();
				}
			}
		}
		protected void AdsInit(){
			// Without this direct call, ads would not be set up until the connection next changed.
			if(IZSingleton<RRInternetManager>.Instance.InternetState == RRInternetState.Available){
				//=== check on first init - callback will be added after the check
				CanInitAds();
			}
			
			//===!! callback ONLY - NO automatically called at first
			IZSingleton<RRInternetManager>.Instance.TryAddInternetAvailableEvent(CanInitAds);
			IZSingleton<RRInternetManager>.Instance.TryAddInternetNotAvailableEvent(CannotInitAds);
		}
		//--------------------------------------------------------------------------------------
		public void OnInitData (RRData _rrData){
			rrData = _rrData;
			AdsInit();
		}

		public void CanInitAds(){
			
			internetAvailable = true;
			
			//=== call the handler function for any custom variant
			bool _needInterstitial = adsHandler.NeedShowInterstitial(rrData);
			bool _needBanner = adsHandler.NeedShowBanner(rrData);

			bool _reallyInitialized = RRSocial.Instance.RR_AD_IsInitialized();
			
			// The && binds before ||, so setup is skipped when neither ad type is wanted or when
			// RR_AD_IsInitialized already reports true; the latter keeps repeated connectivity
			// callbacks from adding the interstitial callbacks again or creating a second banner.
			if(!_needInterstitial && !_needBanner || _reallyInitialized){
				//=== NO ADS to init
			}else{

				RRSocial.Instance.RR_AD_Init();
				
				if(_needInterstitial){
					
					RRSocial.Instance.RR_AD_AddCallback_OnInterstitialClosed(OnInterstitialClosed);
					RRSocial.Instance.RR_AD_AddCallback_OnInterstitialLoaded(OnInterstitialLoaded);
					RRSocial.Instance.RR_AD_AddCallback_OnInterstitialLoadFail(OnInterstitialLoadedFail);
					RRSocial.Instance.RR_AD_AddCallback_OnInterstitialLeftApplication(OnInterstitialLeftApplication);
					
					//=== ask for first interstitial
					RRSocial.Instance.RR_AD_LoadInterstitial();
				}
				if(_needBanner){
					//=== ask for banner creation
					Debug.Log("----->>> going to show banner");
					
					// The returned id is kept so OnInAppPurchaseAction can destroy this banner
					// after a purchase.
					bannerId = RRSocial.Instance.RR_AD_CreateBanner(TextAnchor.LowerCenter, OnOpenBanner);
					RRSocial.Instance.RR_AD_ShowBanner(bannerId);
				}
			}
			
			// Runs whichever branch was taken above, because rewarded videos use Unity Ads rather
			// than RRSocial.
			if(!Advertisement.isInitialized){
				Advertisement.Initialize(Advertisement.gameId);
			}
		}
		public void CannotInitAds(){
			internetAvailable = false;
			
			if(printLog){
				Debug.Log(Time.time + " NOT connected ads");
			}
		}
		
		//=== INTERSTITIAL CALLBACKS
		//--------------------------------------------------------------------------------------
		public void OnInterstitialClosed(){
			// Closes with code 0, then marks the ad as used and requests the next one, so a later
			// show has one ready.
			CallCloseInterstitial(0);
			Ads_Interstitial_Available = false;
			//=== ask for next interstitial
			RRSocial.Instance.RR_AD_LoadInterstitial();
		}
		public void OnInterstitialLoaded(){
			Ads_Interstitial_Available = true;
			
			if(printLog){
				Debug.Log("---------------- OnInterstitialLoaded called");
			}
		}
		public void OnInterstitialLoadedFail(){
			Ads_Interstitial_Available = false;
			
			if(printLog){
				Debug.Log("---------------- OnInterstitialLoadedFail called");
			}

			CallAnalyticsAds(RRAnalyticsKeys.CATEGORY_ADS, RRAnalyticsKeys.ACTION_INTERSTITIAL_ADS, RRAnalyticsKeys.LABEL_ADS_FAIL_INTERSTITIAL);
		}
		public void OnInterstitialLeftApplication(){
			
			if(printLog){
				Debug.Log("---------------- OnInterstitialLeftApplication called");
			}

            // Leaving the application from an interstitial is counted as an interstitial open in
            // analytics.
            CallAnalyticsAds(RRAnalyticsKeys.CATEGORY_ADS, RRAnalyticsKeys.ACTION_INTERSTITIAL_ADS, RRAnalyticsKeys.LABEL_ADS_OPEN_INTERSTITIAL);
        }
		//--------------------------------------------------------------------------------------
		//=== banner callback
		public void OnOpenBanner(){
			if(printLog){
				Debug.Log("---------------- OnOpenBanner called");
			}
			CallAnalyticsAds(RRAnalyticsKeys.CATEGORY_ADS, RRAnalyticsKeys.ACTION_BANNER_ADS, RRAnalyticsKeys.LABEL_ADS_OPEN_BANNER);
		}

		public void OnChangeState(RRStateAction action){
			adsGameState = action.NextGameState;
		}

		//======================================================================================
		// MMEE INTERSTITIAL
		//======================================================================================
		//--------------------------------------------------------------------------------------
		//=== may starting a video or a game -
		//=== go to interstitial when the handler asks for it
		//--------------------------------------------------------------------------------------
		public void OnMayOpenAds(RRStateAction action){
			
			//=== keep track of th state.
			adsGameState = action.NextGameState;

			//=== check if video or interstitial
			bool _needInterstitial = adsHandler.NeedOpenInterstitial(rrData);
			
			// The handler is asked before testingMode is checked, so any counting it does still
			// happens in testing mode; testingMode only stops the interstitial from opening.
			if(!_needInterstitial || testingMode){
				//=== video case - nothing can be done now
			}else{
				//=== interstitial case
				CallOpenInterstitial();
				
				// The open event fires first. The coroutine then either shows the ad, whose close
				// arrives through OnInterstitialClosed, or closes at once with an error code.
				StartCoroutine("ShowAdsInterstitialRoutine");
			}
		}
			
		public void CallOpenInterstitial(){
			OpenInterstitialEvent.Invoke();
			
			showingAds = true;
		}
		public void CallCloseInterstitial(int _error = 0){
			
			if(_error != 0){
				Debug.Log("Call Close Interstitial - error case "+_error);
			}
			
			// Guards against a close without a matching open, so the close event fires at most
			// once per open.
			if(showingAds){
				CloseInterstitialEvent.Invoke();
				showingAds = false;
			}else{
				Debug.LogAssertion("WARNING - WEIRD CASE CallCloseInterstitial");
			}
		}

		//======================================================================================
		// MMEE VIDEO
		//======================================================================================
		//--------------------------------------------------------------------------------------
		public void CallOpenAds(){
			OpenAdsEvent.Invoke();
			
			showingAds = true;
		}
		public void CallCloseAds(int _error = 0){
			
			if(_error != 0){
				Debug.Log("Call Close Ads - error case " + _error);
			}
			
			// Any code outside 0 to 4 sends no analytics hit but still closes below.
			switch (_error) {
			case 0: //=== success
				CallAnalyticsAds(RRAnalyticsKeys.CATEGORY_ADS, RRAnalyticsKeys.ACTION_VIDEO_ADS, RRAnalyticsKeys.LABEL_ADS_VIDEO_SUCCESS);
				break;
			case 1: //=== timeout
				CallAnalyticsAds(RRAnalyticsKeys.CATEGORY_ADS, RRAnalyticsKeys.ACTION_VIDEO_ADS, RRAnalyticsKeys.LABEL_ADS_VIDEO_FAIL_TIMEOUT);
				break;
			case 2: //=== no internet
				CallAnalyticsAds(RRAnalyticsKeys.CATEGORY_ADS, RRAnalyticsKeys.ACTION_VIDEO_ADS, RRAnalyticsKeys.LABEL_ADS_VIDEO_FAIL_NO_INTERNET);
				break;
			case 3: //=== generic fail
				CallAnalyticsAds(RRAnalyticsKeys.CATEGORY_ADS, RRAnalyticsKeys.ACTION_VIDEO_ADS, RRAnalyticsKeys.LABEL_ADS_VIDEO_FAIL_GENERIC);
				break;
			case 4: //=== skipped
                CallAnalyticsAds(RRAnalyticsKeys.CATEGORY_ADS, RRAnalyticsKeys.ACTION_VIDEO_ADS, RRAnalyticsKeys.LABEL_ADS_VIDEO_SKIP);
                break;
			default:
				break;
			}
			
			if(showingAds){
				CloseAdsEvent.Invoke();
				
				showingAds = false;
			}else{
				Debug.LogAssertion("WARNING - WEIRD CASE CallCloseAds");
			}
			
		}

        public void CallAnalyticsAds(string category, string action, string eventHit)
        {
            // The value -1 is not positive; AnalyticsController.OnSendEventHit, which matches this
            // delegate, sends such hits without a value.
            AnalyticsAdsEvent(category, action, eventHit, -1);
        }

		//--------------------------------------------------------------------------------------
		// INTERSTITIAL
		//--------------------------------------------------------------------------------------
		IEnumerator ShowAdsInterstitialRoutine(){
			// Proceeds with a loaded ad even without internet, or with internet even when nothing
			// is loaded; the latter ends in the not-available branch with code 1, and only the
			// absence of both gives code 2.
			if(internetAvailable || Ads_Interstitial_Available){

				//=== wait first a frame to complete the state change
				yield return null;

				//=== in this case may remove ads has been buyed (iap) -> close interstitial now
				if(rrData.GetValue<bool>(RRDataKeys.IN_APP_PURCHASE_REMOVE_ADS)){
					CallCloseInterstitial();
				}else{

					if(Ads_Interstitial_Available){
						// Lets the handler restart its counting before the ad shows;
						// DefaultAdsHandler resets its play count and timer here.
						adsHandler.InterstitialShownNotification();

						RRSocial.Instance.RR_AD_ShowInterstitialAd();
						
					}else{
                        Debug.LogWarning(Time.time + " PROBLEMA - INTERSTITIAL NOT AVAILABLE");
						//=== call a new load again
						RRSocial.Instance.RR_AD_LoadInterstitial();

						// Code 1 marks a missing interstitial; the reload above readies one for a
						// later attempt.
						CallCloseInterstitial(1);
					}
				}
			}else{
				if(printLog){ Debug.LogAssertion("********************* no internet ADS"); }
                
				CallCloseInterstitial(2);
			}
		}
		//--------------------------------------------------------------------------------------
		// VIDEO
		//--------------------------------------------------------------------------------------
		IEnumerator ShowAdsVideoRoutine(){
			
			// Polls Unity Ads for up to 1.5 real seconds in 0.1 s steps, measured with
			// realtimeSinceStartup so a paused time scale does not stall it. For example, if the
			// ad is still not ready after about fifteen polls, elapsed time passes 1.5 and the
			// routine times out.
			float waitingTime = 1.5f;
			float startTime = Time.realtimeSinceStartup;
			bool timeout = false;
			
			if(internetAvailable || Advertisement.IsReady()){
				while(!Advertisement.IsReady()){
					
					if(Time.realtimeSinceStartup - startTime > waitingTime){
						// On timeout and on no internet the checkpoint still receives Finished,
						// while close code 1 or 2 records the actual outcome in analytics.
						AdsCheckpointResultEvent(RRAdsShowResult.Finished);
						CallCloseAds(1);
						timeout = true;
						break;
					}
					yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.1f));
				}
				
				// Without this flag the routine would fall through to Show after the break.
				if(!timeout){
					var options = new ShowOptions{resultCallback = HandleShowResult };
					// The result callback goes to HandleShowResult, which performs the close for
					// this path.
					Advertisement.Show("rewardedVideo", options);
				}
			}else{
				AdsCheckpointResultEvent(RRAdsShowResult.Finished);
				CallCloseAds(2);
				if(printLog){ Debug.LogAssertion("********************* no internet ADS"); }
			}
		}
		//--------------------------------------------------------------------------------------
		void HandleShowResult(ShowResult result)
		{
			// Maps each Unity Ads result to a checkpoint result and a close code: Finished gives
			// 0, Failed gives 3 and Skipped gives 4.
			switch (result)
			{
			case ShowResult.Finished:
				if(printLog){ Debug.Log("The ad was successfully shown.");}
				AdsCheckpointResultEvent(RRAdsShowResult.Finished);
				CallCloseAds();
				break;
			case ShowResult.Failed:
				Debug.LogError("The ad failed to be shown.");
				AdsCheckpointResultEvent(RRAdsShowResult.Failed);
				CallCloseAds(3);
				break;
			case ShowResult.Skipped:
				if(printLog){ Debug.Log("The ad was skipped before reaching the end.");}
				AdsCheckpointResultEvent(RRAdsShowResult.Skipped);
				CallCloseAds(4);
				break;
			}
		}
		//--------------------------------------------------------------------------------------
		//=== called by a custom ads checkpoint object
		//--------------------------------------------------------------------------------------
		public void OnCheckpointProposalInput(bool result){
			// Acceptance opens before the routine starts, so showingAds is already set when any
			// close call arrives; refusal raises only the checkpoint result, with no open or
			// close.
			if(result){
				CallOpenAds();
				StartCoroutine("ShowAdsVideoRoutine");
			}else{
				AdsCheckpointResultEvent(RRAdsShowResult.Refused);
			}
		}

		//======================================================================================
		// MMEE - shop action
		//======================================================================================
		public void OnInAppPurchaseAction(){

			// Destroys the stored banner once the handler no longer wants one after a purchase; if
			// no banner was ever created, bannerId is still its default 0.
			if(!adsHandler.NeedShowBanner(rrData)){
				Debug.Log("----->>> banner id: " + bannerId);
				RRSocial.Instance.RR_AD_DestroyBanner(bannerId);
			}
		}
	}
}
