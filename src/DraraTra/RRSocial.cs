/*
 * Defines the abstract MonoBehaviour through which the game reaches ads, analytics, in-app
 * purchases, game services and sharing, plus a lazily found singleton. Callers get the scene's
 * implementation from Instance, which looks it up by the "RRSocial" tag, and then call the
 * abstract methods a concrete subclass provides. Many methods only register Action delegates,
 * leaving when and how results are reported to that subclass. Banners are identified by ints, and
 * products, leaderboards and achievements by strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DraraTra
{ 
	/// <summary>
	/// Being a MonoBehaviour, an implementation sits on a scene object, which is how Instance finds
	/// it.
	/// </summary>
	public abstract class RRSocial : MonoBehaviour
	{
		// Singleton instance
		private static RRSocial _instance;
		public static RRSocial Instance
		{
			get
			{
				// Cached after the first successful lookup; when no object has the tag or it has no
				// RRSocial component an assertion is logged, null returned, and the next call
				// searches again.
				if (_instance != null) 
				{ 
					return _instance; 
				}
				else 
				{
					// search for RR Social instance
					GameObject socialObj = GameObject.FindGameObjectWithTag("RRSocial");
					// GetComponent<RRSocial> also matches any subclass, so the tagged object needs
					// only a concrete implementation attached; the null check avoids calling it
					// when no object has the tag.
					_instance = socialObj != null ? socialObj.GetComponent<RRSocial>() : null;				
					if (_instance == null)
					{
						Debug.LogAssertion("WARNING - cannot find any RRSocial in the scene");
					}
				}
				// Returned even after a failed search, so callers receive null in that case.
				return _instance;
			}
		}	

		
		
		// ##########################################################################################
		// RR Social implementations
		// ##########################################################################################
		
		// -----------------------------------------------------------------------------------------
		// ADs
		
		// init 
		public abstract void RR_AD_Init();
		
		// state
		public abstract bool RR_AD_IsInitialized();

		// callback
		public abstract void RR_AD_AddCallback_OnInterstitialClosed(Action _OnInterstitialClosed);
		/// <summary>
		/// Each interstitial outcome has its own parameterless Action setter: closed, loaded, load
		/// failed and left application.
		/// </summary>
		public abstract void RR_AD_AddCallback_OnInterstitialLoaded(Action _OnInterstitialLoaded);
		public abstract void RR_AD_AddCallback_OnInterstitialLoadFail(Action _OnInterstitialLoadFail);
		public abstract void RR_AD_AddCallback_OnInterstitialLeftApplication(Action _OnInterstitialLeftApplication);
		
		// interstitial
		public abstract void RR_AD_LoadInterstitial();
		public abstract void RR_AD_ShowInterstitialAd();
		
		// banner 
		public abstract int  RR_AD_CreateBanner(TextAnchor _anchor, Action _OnOpenBanner);
		/// <summary>
		/// Show, hide and destroy take the int id returned by RR_AD_CreateBanner, so a banner is
		/// addressed by that id after creation.
		/// </summary>
		public abstract void RR_AD_ShowBanner(int _bannerId);
		public abstract void RR_AD_HideBanner(int _bannerId);
		public abstract void RR_AD_DestroyBanner(int _bannerId);
		
		
		// -----------------------------------------------------------------------------------------
		// Analytics
		
		// set tracking id
		public abstract void RR_Analytics_SetTrackingId(string _trackingId);
		
		// start tracking
		public abstract void RR_Analytics_StartTracking();
		
		// event
		public abstract void RR_Analytics_SendEventHit(string category, string action, string label = "", int val = -1, bool trackLevelName = false);
		
		// screen
		public abstract void RR_Analytics_SendScreenHit(string _screenId);
		
		
		// -----------------------------------------------------------------------------------------
		// In App Purchases

        // INIT
        public abstract void RR_InAppPurchase_Init();

		// set return callback function for void InitBillingService() 
		public abstract void RR_InAppPurchase_AddCallback_OnBillingConnectFinishedAction( Action _successAction, Action _failureAction );

		// set return callback function for void Purchase(string _purchaseId) 
		public abstract void RR_InAppPurchase_AddCallback_OnPurchaseFlowFinishedAction( Action<string> _successAction, Action<string> _failureAction );   // (object purchaseId)
		
		// set return callback function for void RestorePurchases() 
		public abstract void RR_InAppPurchase_AddCallback_OnPurchasesRestoreFinishedAction( Action<List<string>> _successAction, Action<List<string>> _failureAction ); // (List<string> purchaseIdList) 

		// FUNCTIONS
		public abstract void RR_InAppPurchase_Purchase(string _purchaseId);
		/// <summary>
		/// Products are named by the same string ids passed to RR_InAppPurchase_Purchase and
		/// reported to the purchase-flow callbacks.
		/// </summary>
		public abstract bool RR_InAppPurchase_IsProductPurchased(string _purchaseId);
		public abstract List<string> RR_InAppPurchase_GetAllProductIds();
		public abstract void RR_InAppPurchase_DeleteEveryNonConsumablePurchaseRecord();
		/// <summary>
		/// Its outcome is a list of product ids handed to the success or failure
		/// Action&lt;List&lt;string&gt;&gt; registered for restoring.
		/// </summary>
		public abstract void RR_InAppPurchase_RestorePurchases();



		// -----------------------------------------------------------------------------------------
		// Game Service
        
		// Connect
		public abstract void RR_GameService_Connect();
		/// <summary>
		/// Connect and disconnect are pushed through parameterless Actions, while
		/// RR_GameService_GetConnectionState reports the state on demand.
		/// </summary>
		public abstract void RR_GameService_AddCallback_OnPlayerConnected(Action _playerConnect);
		public abstract void RR_GameService_AddCallback_OnPlayerDisconnected(Action _playerDisconnect);

		public abstract RR_Player RR_GameService_GetPlayer();

		public abstract RR_ConnectionState RR_GameService_GetConnectionState();

		
		// Leaderboards
		public abstract string RR_GameService_GetDefaultLeaderboardId();
		/// <summary>
		/// Leaderboards are named by string id and scores are long, matching RR_Score.LongScore.
		/// </summary>
		public abstract void RR_GameService_SubmitScore(string _leaderboadId, long _score);
		public abstract long RR_GameService_GetCurrentPlayerScore(string _leaderboadId);

		// Achievements
		public abstract void RR_GameService_UnlockAchievement(string _achievementId);
		/// <summary>
		/// Achievement progress is a float, passed as a percentage and read back as a float, like
		/// RR_Achievement.Percentage.
		/// </summary>
		public abstract void RR_GameService_IncrementAchievement(string _achievementId, float _percentage);
		public abstract float RR_GameService_GetAchievementProgress(string _achievementId);

		// Getters
		public abstract List<RR_Achievement> 		RR_GameService_GetAchievementList();
		/// <summary>
		/// Both lists hold the plain RR_Achievement and RR_Leaderboard types declared alongside
		/// RRData.
		/// </summary>
		public abstract List<RR_Leaderboard> 		RR_GameService_GetLeaderboardList();
		
		// Callback
		public abstract void RR_GameService_ActionScoreSubmitted(Action<RR_Score> _successActionScoreSubmitted, Action<RR_Score> _failureActionScoreSubmitted);
		
		// UI
		public abstract void RR_GameService_ShowLeaderBoardsUI();
		public abstract void RR_GameService_ShowAchievementsUI();
		

		// -----------------------------------------------------------------------------------------
		// Share
		public abstract void RR_ShareUtility_Share(string _title, string _message);
		/// <summary>
		/// Same as RR_ShareUtility_Share, with a Texture2D added to the title and message.
		/// </summary>
		public abstract void RR_ShareUtility_ShareImage(string _title, string _message, Texture2D _texture2D);
	}
}
