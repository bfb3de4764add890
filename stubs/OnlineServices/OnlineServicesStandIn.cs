// Stand-in for the online services behind DraraTra.RRSocial: the ad network, analytics, the app
// store's billing, the game services (sign-in, leaderboards, achievements) and sharing. These are
// outside services and are not rebuilt: state is kept in memory and what a service would show is
// printed. Billing answers unpaid: a purchase always fails and nothing is owned unless a test's own
// call marks it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DraraTra
{
	public class OnlineServicesStandIn : RRSocial
	{
		//ADS
		private bool adsInitialized = false;
		private bool interstitialLoaded = false;
		private int lastBannerId = 0;
		/// <summary>Banner id -> shown; a destroyed banner is removed.</summary>
		public Dictionary<int, bool> banners = new Dictionary<int, bool>();
		private Dictionary<int, Action> bannerOpenCallbacks = new Dictionary<int, Action>();
		private Action onInterstitialClosed;
		private Action onInterstitialLoaded;

		//ANALYTICS
		public List<string> analyticsHits = new List<string>();

		//BILLING
		public List<string> productIds = new List<string> { RRDataKeys.IN_APP_PURCHASE_REMOVE_ADS };
		private List<string> owned = new List<string>();
		private Action billingConnectSuccess;
		private Action<string> purchaseSuccess, purchaseFailure;
		private Action<List<string>> restoreSuccess;

		//GAME SERVICES
		public string playerId = "local-player";
		public string playerName = "Local Player";
		public string defaultLeaderboardId = "default_leaderboard";
		public string[] achievementIds = new string[0];
		private RR_ConnectionState connectionState = RR_ConnectionState.DISCONNECTED;
		private Dictionary<string, long> scores = new Dictionary<string, long>();
		private Dictionary<string, float> achievementProgress = new Dictionary<string, float>();
		private Action onPlayerConnected;
		private Action<RR_Score> scoreSubmittedSuccess;

		private static void Print(string text)
		{
			Debug.Log("[services stand-in] " + text);
		}

		// -----------------------------------------------------------------------------------------
		// ADs
		public override void RR_AD_Init() { adsInitialized = true; Print("ads initialized"); }
		public override bool RR_AD_IsInitialized() { return adsInitialized; }
		public override void RR_AD_AddCallback_OnInterstitialClosed(Action _OnInterstitialClosed) { onInterstitialClosed = _OnInterstitialClosed; }
		public override void RR_AD_AddCallback_OnInterstitialLoaded(Action _OnInterstitialLoaded) { onInterstitialLoaded = _OnInterstitialLoaded; }
		/// <summary>
		/// Both callbacks are dropped, so no load failure or departure from the app is ever
		/// reported here; a real ad network can report either.
		/// </summary>
		public override void RR_AD_AddCallback_OnInterstitialLoadFail(Action _OnInterstitialLoadFail) { }
		public override void RR_AD_AddCallback_OnInterstitialLeftApplication(Action _OnInterstitialLeftApplication) { }

		public override void RR_AD_LoadInterstitial()
		{
			// The load succeeds at once and the loaded callback runs inside this call, while a
			// real ad network loads over the network and answers later, or fails.
			interstitialLoaded = true;
			if (onInterstitialLoaded != null) onInterstitialLoaded();
		}

		/// <summary>Shows the loaded interstitial, which the player then closes.</summary>
		public override void RR_AD_ShowInterstitialAd()
		{
			if (!interstitialLoaded) {
				Print("no interstitial loaded");
				return;
			}
			interstitialLoaded = false;
			Print("interstitial shown and closed");
			if (onInterstitialClosed != null) onInterstitialClosed();
		}

		/// <summary>
		/// The anchor is ignored and nothing is drawn; a new banner starts hidden until
		/// RR_AD_ShowBanner.
		/// </summary>
		public override int RR_AD_CreateBanner(TextAnchor _anchor, Action _OnOpenBanner)
		{
			lastBannerId++;
			banners[lastBannerId] = false;
			bannerOpenCallbacks[lastBannerId] = _OnOpenBanner;
			return lastBannerId;
		}

		public override void RR_AD_ShowBanner(int _bannerId)
		{
			if (!banners.ContainsKey(_bannerId)) return;
			banners[_bannerId] = true;
			Print("banner " + _bannerId + " shown");
			if (bannerOpenCallbacks[_bannerId] != null) bannerOpenCallbacks[_bannerId]();
		}

		public override void RR_AD_HideBanner(int _bannerId)
		{
			if (banners.ContainsKey(_bannerId)) banners[_bannerId] = false;
		}

		public override void RR_AD_DestroyBanner(int _bannerId)
		{
			if (banners.Remove(_bannerId)) Print("banner " + _bannerId + " destroyed");
		}

		// -----------------------------------------------------------------------------------------
		// Analytics
		public override void RR_Analytics_SetTrackingId(string _trackingId) { }
		public override void RR_Analytics_StartTracking() { Print("analytics tracking started"); }

		public override void RR_Analytics_SendEventHit(string category, string action, string label = "", int val = -1, bool trackLevelName = false)
		{
			string hit = "event " + category + "/" + action + "/" + label + (val >= 0 ? " " + val : "");
			analyticsHits.Add(hit);
			Print("analytics " + hit);
		}

		public override void RR_Analytics_SendScreenHit(string _screenId)
		{
			analyticsHits.Add("screen " + _screenId);
			Print("analytics screen " + _screenId);
		}

		// -----------------------------------------------------------------------------------------
		// In App Purchases
		/// <summary>The store answers in the next frame.</summary>
		public override void RR_InAppPurchase_Init() { StartCoroutine(ConnectBilling()); }

		private IEnumerator ConnectBilling()
		{
			yield return null;
			Print("billing connected");
			if (billingConnectSuccess != null) billingConnectSuccess();
		}

		public override void RR_InAppPurchase_AddCallback_OnBillingConnectFinishedAction(Action _successAction, Action _failureAction)
		{
			// Only the success action is kept, so the store connection never fails here, which a
			// real store connection can.
			billingConnectSuccess = _successAction;
		}

		public override void RR_InAppPurchase_AddCallback_OnPurchaseFlowFinishedAction(Action<string> _successAction, Action<string> _failureAction)
		{
			purchaseSuccess = _successAction;
			purchaseFailure = _failureAction;
		}

		public override void RR_InAppPurchase_AddCallback_OnPurchasesRestoreFinishedAction(Action<List<string>> _successAction, Action<List<string>> _failureAction)
		{
			// The failure action is dropped, so restoring always succeeds, with only the products
			// marked by MarkOwnedByTest.
			restoreSuccess = _successAction;
		}

		/// <summary>No payment can be made here: the purchase flow always ends unpaid.</summary>
		public override void RR_InAppPurchase_Purchase(string _purchaseId)
		{
			Print("purchase of " + _purchaseId + " not paid");
			if (purchaseFailure != null) purchaseFailure(_purchaseId);
		}

		public override bool RR_InAppPurchase_IsProductPurchased(string _purchaseId) { return owned.Contains(_purchaseId); }
		public override List<string> RR_InAppPurchase_GetAllProductIds() { return new List<string>(productIds); }
		public override void RR_InAppPurchase_DeleteEveryNonConsumablePurchaseRecord() { owned.Clear(); }

		public override void RR_InAppPurchase_RestorePurchases()
		{
			if (restoreSuccess != null) restoreSuccess(new List<string>(owned));
		}

		/// <summary>For a test's own call only: the store reports the product as owned.</summary>
		public void MarkOwnedByTest(string _purchaseId)
		{
			if (!owned.Contains(_purchaseId)) owned.Add(_purchaseId);
		}

		// -----------------------------------------------------------------------------------------
		// Game Service
		/// <summary>Sign-in ends in the next frame.</summary>
		public override void RR_GameService_Connect()
		{
			connectionState = RR_ConnectionState.CONNECTING;
			StartCoroutine(SignIn());
		}

		private IEnumerator SignIn()
		{
			yield return null;
			connectionState = RR_ConnectionState.CONNECTED;
			Print("game services: " + playerName + " signed in");
			if (onPlayerConnected != null) onPlayerConnected();
		}

		public override void RR_GameService_AddCallback_OnPlayerConnected(Action _playerConnect) { onPlayerConnected = _playerConnect; }
		/// <summary>
		/// The action is dropped, so a signed-in player is never disconnected here.
		/// </summary>
		public override void RR_GameService_AddCallback_OnPlayerDisconnected(Action _playerDisconnect) { }

		public override RR_Player RR_GameService_GetPlayer()
		{
			RR_Player player = new RR_Player();
			player.Id = playerId;
			player.Name = playerName;
			return player;
		}

		public override RR_ConnectionState RR_GameService_GetConnectionState() { return connectionState; }
		public override string RR_GameService_GetDefaultLeaderboardId() { return defaultLeaderboardId; }

		/// <summary>The leaderboard keeps the player's best score.</summary>
		public override void RR_GameService_SubmitScore(string _leaderboadId, long _score)
		{
			if (_score > RR_GameService_GetCurrentPlayerScore(_leaderboadId)) scores[_leaderboadId] = _score;
			Print("score " + _score + " submitted to " + _leaderboadId);
			RR_Score result = new RR_Score();
			result.LeaderboardId = _leaderboadId;
			result.LongScore = scores[_leaderboadId];
			result.IsValid = true;
			if (scoreSubmittedSuccess != null) scoreSubmittedSuccess(result);
		}

		public override long RR_GameService_GetCurrentPlayerScore(string _leaderboadId)
		{
			long score;
			return scores.TryGetValue(_leaderboadId, out score) ? score : 0;
		}

		public override void RR_GameService_UnlockAchievement(string _achievementId) { RR_GameService_IncrementAchievement(_achievementId, 100f); }

		/// <summary>Progress is a percentage; it never goes down.</summary>
		public override void RR_GameService_IncrementAchievement(string _achievementId, float _percentage)
		{
			float progress = Math.Min(100f, Math.Max(RR_GameService_GetAchievementProgress(_achievementId), _percentage));
			achievementProgress[_achievementId] = progress;
			Print("achievement " + _achievementId + " at " + progress + "%");
		}

		public override float RR_GameService_GetAchievementProgress(string _achievementId)
		{
			float progress;
			return achievementProgress.TryGetValue(_achievementId, out progress) ? progress : 0f;
		}

		public override List<RR_Achievement> RR_GameService_GetAchievementList()
		{
			List<RR_Achievement> list = new List<RR_Achievement>();
			foreach (string id in achievementIds) {
				RR_Achievement achievement = new RR_Achievement();
				achievement.Id = id;
				achievement.Percentage = RR_GameService_GetAchievementProgress(id);
				achievement.Unlocked = achievement.Percentage >= 100f;
				list.Add(achievement);
			}
			return list;
		}

		public override List<RR_Leaderboard> RR_GameService_GetLeaderboardList()
		{
			RR_Leaderboard leaderboard = new RR_Leaderboard();
			leaderboard.Id = defaultLeaderboardId;
			return new List<RR_Leaderboard> { leaderboard };
		}

		public override void RR_GameService_ActionScoreSubmitted(Action<RR_Score> _successActionScoreSubmitted, Action<RR_Score> _failureActionScoreSubmitted)
		{
			// Only success is kept, so every submission here reports success with the best stored
			// score.
			scoreSubmittedSuccess = _successActionScoreSubmitted;
		}

		public override void RR_GameService_ShowLeaderBoardsUI()
		{
			Print("leaderboard " + defaultLeaderboardId + ": " + playerName + " " + RR_GameService_GetCurrentPlayerScore(defaultLeaderboardId));
		}

		public override void RR_GameService_ShowAchievementsUI()
		{
			foreach (RR_Achievement achievement in RR_GameService_GetAchievementList()) {
				Print("achievement " + achievement.Id + ": " + achievement.Percentage + "%");
			}
		}

		// -----------------------------------------------------------------------------------------
		// Share
		public override void RR_ShareUtility_Share(string _title, string _message) { Print("share \"" + _title + "\": " + _message); }
		/// <summary>
		/// The texture is ignored and nothing leaves the process; only the title and message are
		/// printed.
		/// </summary>
		public override void RR_ShareUtility_ShareImage(string _title, string _message, Texture2D _texture2D) { Print("share image \"" + _title + "\": " + _message); }
	}
}
