/*
 * Sends screen and event hits to RRSocial analytics from game-state changes, saves, achievement
 * unlocks and forwarded event hits. Init starts tracking, and OnDataInit must supply the data
 * before OnSaveCompleted or OnAchievementsUnlocked read from it. The last game state is kept so
 * that a screen hit can depend on where the player came from.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DraraTra{
	/// <summary>
	/// Signature for event hits; in OnSendEventHit, a value of zero or less means the hit is sent
	/// without a value.
	/// </summary>
	public delegate void AnalyticsEventHit(string category, string action, string eventHit, int value);

	[Prefab("AnalyticsController")]
	public class AnalyticsController : IZSingleton<AnalyticsController> {
		
		private RRData rrData;

		private GameState gameState = GameState.Splashscreen;
		
		/// <summary>
		/// Turns the raw score into the label sent with the score event; the base class returns a
		/// placeholder.
		/// </summary>
		public RRAnalyticsScoreHandler rrAnalyticsScoreHandler;
		
		//======================================================================================
		// INIT
		//======================================================================================
		public override void Init (){
			RRSocial.Instance.RR_Analytics_StartTracking ();
		}

		public void OnDataInit(RRData _rrData){
			rrData = _rrData;
		}

		//======================================================================================
		// EVENTS
		//======================================================================================
		//--------------------------------------------------------------------------------------
		public void OnGameStateChange(RRStateAction action){
			switch(action.NextGameState){
				case GameState.Menu:
					OnSendScreenHit(RRAnalyticsKeys.SCREEN_MENU);
					break;
				case GameState.Play:
					// InGame is sent only when play is entered from the menu or a recap, so
					// resuming from Pause sends no new screen hit.
					if(gameState == GameState.Menu || gameState == GameState.RecapFirst || gameState == GameState.RecapFinal){
						OnSendScreenHit(RRAnalyticsKeys.SCREEN_INGAME);
					}
					break;
				case GameState.Paused:
					OnSendScreenHit(RRAnalyticsKeys.SCREEN_PAUSE);
					break;
				case GameState.RecapFirst:
					OnSendScreenHit(RRAnalyticsKeys.SCREEN_RECAP_FIRST);
					break;
				case GameState.RecapFinal:
					OnSendScreenHit(RRAnalyticsKeys.SCREEN_RECAP_FINAL);
					break;
				default:
					break;
			}

			// Updated after the switch, so the Play check above compares against the previous
			// state.
			gameState = action.NextGameState;
		}

		//--------------------------------------------------------------------------------------
		public void OnSaveCompleted(){
			string _score = rrAnalyticsScoreHandler.GetEventScoreAnalyticsString(rrData.GetValue<int>(RRDataKeys.NAME_ACTUAL_SCORE));

			// Game time is truncated to an int, so 42.9 becomes 42.
			int _eventValue = (int)rrData.GetValue<float>(RRDataKeys.NAME_GAME_TIME);
			
			RRSocial.Instance.RR_Analytics_SendEventHit(RRAnalyticsKeys.CATEGORY_GAME_STATS, RRAnalyticsKeys.ACTION_SCORE, _score, _eventValue);
		}

		//--------------------------------------------------------------------------------------
		public void OnSendScreenHit(string screenHit){
			RRSocial.Instance.RR_Analytics_SendScreenHit(screenHit);
		}
		//--------------------------------------------------------------------------------------
		public void OnSendEventHit(string category, string action, string eventHit, int value){
			if(value > 0){
				RRSocial.Instance.RR_Analytics_SendEventHit(category, action, eventHit, value);
			}else{
				RRSocial.Instance.RR_Analytics_SendEventHit(category, action, eventHit);
			}
		}
		//--------------------------------------------------------------------------------------
		public void OnAchievementsUnlocked(List<RR_Achievement> achievements){
			foreach(RR_Achievement achievement in achievements){

				bool _isUnlocked = false;

				//=== incremental
				if(achievement.Incremental && achievement.Percentage == 100f){
					_isUnlocked = true;
				}
				//=== non incremental
				if(!achievement.Incremental && achievement.Unlocked){
					_isUnlocked = true;
				}

				if(_isUnlocked){
					// Each unlocked achievement in the list is sent with the total game time,
					// truncated to an int.
					int _eventValue = (int)rrData.GetValue<float>(RRDataKeys.NAME_TOTAL_GAME_TIME);

					//=== fix invalid characters (Can't url encode the string parameter)
					string _achievementParam = achievement.Id.Replace(" ", "_").Replace(".", "_").ToLower();

					RRSocial.Instance.RR_Analytics_SendEventHit (RRAnalyticsKeys.CATEGORY_GAME_STATS, RRAnalyticsKeys.ACTION_ACHIEVEMENTS, _achievementParam, _eventValue);
				}
			}
		}
	}
}
