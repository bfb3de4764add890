using System;
using System.Collections.Generic;
using UnityEngine;

namespace DraraTra
{
	/// <summary>
	/// Social controller. MUST BE CHECKED the singleton instance inside RRSocial component (in the scene hierarchy)
	/// </summary>
	[Prefab("SocialController")]
	public class SocialController : IZSingleton<SocialController>
	{ 	
		
		[HideInInspector]
		public GameState gameState;
		private RRData rrData;

		public RRAchievementHandler rrAchievementHandler;
		public RRLeaderboardHandler rrLeaderboardHandler;


		public SocialStatus socialStatus = SocialStatus.Disconnected;
		/// <summary>
		/// Event fields here are invoked without null checks, so each must have a subscriber before
		/// its path runs.
		/// </summary>
		public GameSocialStatus SocialStatusEvent;
		
		public GameGetOnlineBestScore GetOnlineBestScoreEvent;

		public GameAchievementsContainer AchievementsUnlockedEvent;

		public GameUserIdInit UserIdInitEvent;

		private bool firstTryLogDone = false;
		private bool tryingToLogin = false;

		public bool printLog = false;
		public bool printAssertion = false;

		public void OnSocialInit () {
			if (printLog) 
				Debug.Log("OnSocialInit. -> .......");

			// An automatic login happens only with internet and either no login attempt ever, or a
			// login still active from the last session.
			bool isInternetAvailable = IZSingleton<RRInternetManager>.Instance.InternetState == RRInternetState.Available;
			bool firstLoginIsNotTried = ! rrData.GetValue<bool>(RRDataKeys.NAME_FIRST_LOGIN_TRIED);//no previous login tries in the life of the game
			bool loggedBeforeThisSession = rrData.GetValue<bool>(RRDataKeys.NAME_LOGGED_BEFORE_THIS_SESSION);

			if (isInternetAvailable) 
				if (firstLoginIsNotTried || loggedBeforeThisSession) 
					CanTryLogin();

			// Later internet changes retry login or mark the status as disconnected.
			IZSingleton<RRInternetManager>.Instance.TryAddInternetAvailableEvent(CanTryLogin);
			IZSingleton<RRInternetManager>.Instance.TryAddInternetNotAvailableEvent(CannotTryLogin);
		}
	

		//ON INITIAL CHANGE STATE - MANDATORY
		public void OnSocialInitByRequest() {
		
			if (printLog) 
				Debug.Log("OnSocialInitByRequest. -> .......");

			if (IZSingleton<RRInternetManager>.Instance.InternetState == RRInternetState.Available)
				CanTryLogin();
		}


		private void CanTryLogin() {
			
			// A pending login blocks repeat attempts until a connect or disconnect callback clears
			// tryingToLogin.
			if (tryingToLogin) 
			{
				return;
			}
			else if (socialStatus != SocialStatus.Connected && gameState != GameState.Play) 
			{ 
				SocialStatusSpread( SocialStatus.Connecting );
				
				DoLogin(); 
				
				firstTryLogDone = true;
				// Recorded even if the login later fails, so OnSocialInit will not auto-attempt
				// again unless the player was logged in before.
				rrData.SetValue<bool>(RRDataKeys.NAME_FIRST_LOGIN_TRIED, true );
			}
		}
	
		private void CannotTryLogin() {
			SocialStatusSpread( SocialStatus.Disconnected );
		}

		private void DoLogin() {
		
			//Connect to game services
			RRSocial.Instance.RR_GameService_Connect();
			// Set before the connected check below, which can clear it at once when the service is
			// already connected.
			tryingToLogin = true;

			//Add Callbacks for actions
			RRSocial.Instance.RR_GameService_AddCallback_OnPlayerConnected(OnPlayerConnected);
			RRSocial.Instance.RR_GameService_AddCallback_OnPlayerDisconnected(OnPlayerDisconnected);
			
			//Action Score handle
			RRSocial.Instance.RR_GameService_ActionScoreSubmitted(SuccessOnHandleActionScoreSubmitted, FailureOnHandleActionScoreSubmitted);//RR_LeaderBoard, RR_Score

			// Covers a service already connected before the callbacks were added, so the connected
			// flow still runs.
			if(RRSocial.Instance.RR_GameService_GetConnectionState() == RR_ConnectionState.CONNECTED) {
				OnPlayerConnected();
			}
		}


	
		//LOCAL COHERENCE: ACHIEVEMENT BOOL VARS
		//---------------------------------------------------------------------------------------------------------------------------
		private void LocalAchievementBoolVarsCoherence() {//alligns settings unlock achievement bool variables with themselves (resolve round problems and delete internally if changed through network)
		
			// Local unlock flags are overwritten with the online state, including setting them
			// back to false.
			if (rrData != null) {
				List<RR_Achievement> allAchievements = RRSocial.Instance.RR_GameService_GetAchievementList();
				foreach (RR_Achievement item in allAchievements) {
					rrData.SetValue<bool>(item.Id, item.Unlocked);
				}
			}
		}

		//ON ACHIEVEMENT CHECK
		//---------------------------------------------------------------------------------------------------------------
		public void OnAchievementsCheck () {

			if (rrData != null) {
		
				List<RR_Achievement> achievementChecked =  rrAchievementHandler.GetAchievementsUpdated(rrData);
			
				if (achievementChecked == null) {
					Debug.LogAssertion("SocialController.OnAchievementsCheck has AchievementsContainer NULL");
				} else {

					foreach(RR_Achievement ach in achievementChecked) {
						if (ach.Incremental) {
							OnAchievementIncrement(ach.Id, ach.Percentage);
							// An incremental achievement is flagged done locally only when its
							// percentage is exactly 100, which the helper's cap provides.
							if (ach.Percentage == 100f) rrData.SetValue<bool>(ach.Id, true);
						} else if (ach.Unlocked) {
							OnAchievementUnlock(ach.Id);
							rrData.SetValue<bool>(ach.Id, true);
						}
					}
				
					// Raised with the whole checked list, even when it is empty.
					AchievementsUnlockedEvent(achievementChecked);
				}
			}else
				Debug.LogAssertion("WARNING - SocialController.OnAchievementsCheck - rrData or rrAchievementHandler is NULL");
		}


		/// <summary>
		/// Online progress is pulled down first, then bool flags are copied from the online list.
		/// </summary>
		private void CheckOnlineAchievementsCoerence() {//called at every connect to user game services
			//Check the correspondent (loaded) vars after connection (called after connection because of the "first install if logged in game services" case)
			rrAchievementHandler.VerifyAchievementsCoherence(rrData);

			//LOCAL COHERENCE: needed sometime because of rounding precision error
			LocalAchievementBoolVarsCoherence();

		}
		private void CheckOnlineLeaderboardCoerence() {
			rrLeaderboardHandler.BestScoreCoherence(rrData);
		}

		//SOCIAL STATUS
		//------------------------------------------------
		//ON CONNECTED AND DISCONNECTED CALLBACK
		private void OnPlayerConnected() {
			tryingToLogin = false;
			rrData.SetValue<bool>(RRDataKeys.NAME_LOGGED_BEFORE_THIS_SESSION, true );
		
			//Gets user informations
			String playerId = RRSocial.Instance.RR_GameService_GetPlayer().Id;
		
			if (printLog)
				Debug.Log("Player Connected --- it is " + playerId);

			// A repeated connected callback does not rerun user init and sync.
			if (socialStatus == SocialStatus.Connected) {
				if (printLog)
					Debug.Log("--------- warning - chiama la connected quando siamo già connessi!!!");
			} else {
				if (printLog)
					Debug.Log("--------- chiama la connected al punto giusto");


				//User id init
				UserIdInitEvent(playerId);
			
				//Check achievement variables coherence between save <-> serever
				CheckOnlineAchievementsCoerence();
			
				//Check leaderboards best score
				CheckOnlineLeaderboardCoerence();
			
				//Call social controller connect
				SocialStatusSpread( SocialStatus.Connected );
			}

		}

		private void OnPlayerDisconnected() {
			// Clearing this stops OnChangeState and OnSocialInit from retrying login
			// automatically.
			rrData.SetValue<bool>(RRDataKeys.NAME_LOGGED_BEFORE_THIS_SESSION, false );
		
			if (printLog)
				Debug.Log("Player Disconnected");

			tryingToLogin = false;

			SocialStatusSpread( SocialStatus.Disconnected );
		}
	

		//call social status and save it in the instance 
		private void SocialStatusSpread( SocialStatus _socialStatus ) {	
			socialStatus = _socialStatus;
			CallSocialStatus( _socialStatus );
		}

		//notify all subscribers with the respective informations
		private void CallSocialStatus( SocialStatus _socialStatus ) {//call social subscribers for status change
			SocialStatusEvent( _socialStatus );
		}



		//  METHOD - ACHIEVEMENTS
		//------------------ ---------------------------------------
		public void OnAchievementUnlock( String achievementId ) {
			RRSocial.Instance.RR_GameService_UnlockAchievement(achievementId);
		}
	
		public void OnAchievementIncrement( String achievementId, float percentage) {
			RRSocial.Instance.RR_GameService_IncrementAchievement(achievementId, percentage);
		}



		// LEADERBOARD
		//------------------------------------------

		public void OnBestScoreUpdate() {

		
			int currentScore = rrData.GetValue<int>(RRDataKeys.NAME_BEST_SCORE);


			String id = RRSocial.Instance.RR_GameService_GetDefaultLeaderboardId();
			// The long online score is cast to int; only a strictly higher local score is
			// submitted.
			int onlineScore = (int)RRSocial.Instance.RR_GameService_GetCurrentPlayerScore( id );

			if ( onlineScore < currentScore ) {
				RRSocial.Instance.RR_GameService_SubmitScore(id, currentScore);
			}
	   	}
	


		private void SuccessOnHandleActionScoreSubmitted ( RR_Score _score) {

		
			if (printLog)
				Debug.Log("Score submitted, new player high score: " + _score.LongScore );
		}

		private void FailureOnHandleActionScoreSubmitted ( RR_Score _score ) {
			
			if (printLog)
				Debug.Log("Score submission failed: " );

		}

		public void OnDataInit(RRData _rrData) {
			rrData = _rrData;
		}

	

		//SHOW UI
		//------------------------------------
		public void OnLeaderboardsShow() {
			RRSocial.Instance.RR_GameService_ShowLeaderBoardsUI();
		}
	
		public void OnAchievementsShow() {
			RRSocial.Instance.RR_GameService_ShowAchievementsUI();
		}


		//FLOW CONTROL - ON CHANGE STATE
		//---------------------------------------------
		public void OnChangeState( RRStateAction action ) {
		
			gameState = action.NextGameState;

			bool isInternetAvailable = IZSingleton<RRInternetManager>.Instance.InternetState == RRInternetState.Available;
			bool loggedBeforeThisSession = rrData.GetValue<bool>(RRDataKeys.NAME_LOGGED_BEFORE_THIS_SESSION);
			// State changes retry login only outside Play, while disconnected, with internet, and
			// when the player was logged in this session.
			bool isNotPlaying = !(gameState == GameState.Play);
			bool isDisconnected = !(socialStatus == SocialStatus.Connected);

			if (
				isInternetAvailable &&
			    isNotPlaying && 
			    isDisconnected && 
			    loggedBeforeThisSession //it avoids to try to login when the player never logged in before
			    ) {
				if (printLog) Debug.Log("OnChangeState LOGIN ----------- ");
				CanTryLogin();
			}

		}
	}
}
