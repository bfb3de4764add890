/*
 * Routes each controller's events to the others and leads the game through its states. Start
 * fetches every singleton, attaches the handlers and then asks the save controller for data.
 * OnDataInit hands that data to every controller and the gameplay, then opens the menu.
 * ChangeState tells the UI, save, social, analytics and ads controllers about each new state and
 * sets Time.timeScale. Deaths, rewarded-video results and the continue countdown choose the next
 * state. EndGame records the game's results and saves before the final recap.
 */
using UnityEngine;

namespace DraraTra
{
	/// <summary>
	/// Joins the controllers: it takes their events, calls the others and leads the game through its
	/// states. rrGameplay is the game's own RRGameplay and rrAudioHandler plays the UI's sounds, both
	/// set in the scene.
	/// </summary>
	[Prefab("RRGameStepController")]
	public class RRGameStepController : IZSingleton<RRGameStepController>
	{
		public RRGameplay rrGameplay;
		public RRAudioHandler rrAudioHandler;
		public bool printLog = false;

		/// <summary>
		/// Null until OnDataInit runs; the handlers here that read it rely on the data event having
		/// fired first.
		/// </summary>
		private RRData rrData;
		private SaveController saveController;
		private UIController uiController;
		private SocialController socialController;
		private AdsController adsController;
		private AnalyticsController analyticsController;
		private InAppPurchaseController inAppPurchaseController;

		//  INITIALIZATION
		//------------------------------------
		// Start, not Init: every controller of the scene has woken by then.
		void Start()
		{
			saveController = IZSingleton<SaveController>.Instance;
			uiController = IZSingleton<UIController>.Instance;
			socialController = IZSingleton<SocialController>.Instance;
			adsController = IZSingleton<AdsController>.Instance;
			analyticsController = IZSingleton<AnalyticsController>.Instance;
			inAppPurchaseController = IZSingleton<InAppPurchaseController>.Instance;

			saveController.DataInitEvent += OnDataInit;

			uiController.StartGameRequestUIEvent += OnStartGameRequest;
			uiController.PauseMenuRequestUIEvent += ChangeState;
			uiController.ResumeGameRequestUIEvent += ChangeState;
			uiController.OpenMainMenuRequestUIEvent += ChangeState;
			uiController.MusicChangeRequestUIEvent += OnMusicChangeRequest;
			uiController.SoundChangeRequestUIEvent += OnSoundChangeRequest;
			uiController.MusicSoundChangeRequestUIEvent += OnMusicSoundChangeRequest;
			uiController.AudioPlayRequestUIEvent += rrAudioHandler.OnAudioAction;
			uiController.LeaderboardsShowRequestUIEvent += socialController.OnLeaderboardsShow;
			uiController.AchievementsShowRequestUIEvent += socialController.OnAchievementsShow;
			uiController.CheckpointProposalInputEvent += adsController.OnCheckpointProposalInput;
			uiController.InAppPurchaseRequestUIEvent += inAppPurchaseController.OnPurchaseElement;
			uiController.InAppPurchaseRestoreEvent += inAppPurchaseController.OnPurchaseRestore;
			uiController.ContinueCountDownEndEvent += OnContinueCountDownEnd;
			uiController.AnalyticsButtonPressedEvent += analyticsController.OnSendEventHit;

			socialController.SocialStatusEvent += OnSocialStatus;
			socialController.UserIdInitEvent += saveController.OnUserIdInit;
			socialController.AchievementsUnlockedEvent += analyticsController.OnAchievementsUnlocked;

			adsController.AdsCheckpointResultEvent += OnAdsCheckpointResult;
			adsController.AnalyticsAdsEvent += analyticsController.OnSendEventHit;
			adsController.OpenAdsEvent += uiController.OnHandleOpenAds;
			adsController.CloseAdsEvent += uiController.OnHandleCloseAds;
			adsController.OpenInterstitialEvent += uiController.OnHandleOpenAds;
			adsController.CloseInterstitialEvent += uiController.OnHandleCloseAds;

			inAppPurchaseController.InAppPurchaseEvent += OnInAppPurchase;

			// The data request comes last, after every handler is attached, so the data event and
			// the calls it leads to find their listeners.
			saveController.OnDataInitRequest();
		}

		private void OnDataInit(RRData _rrData)
		{
			rrData = _rrData;
			uiController.OnDataInitSpread(rrData);
			socialController.OnDataInit(rrData);
			analyticsController.OnDataInit(rrData);
			inAppPurchaseController.OnDataInit(rrData);
			adsController.OnInitData(rrData);
			// Controllers and gameplay receive the data before the saved music and sound flags are
			// applied, because SetMusic and SetSound write to the data and update the UI.
			rrGameplay.InitData(rrData);
			rrGameplay.InitVariablesAndOtherStuff();

			SetMusic(rrData.GetValue<bool>(RRDataKeys.NAME_MUSIC_ENABLED));
			SetSound(rrData.GetValue<bool>(RRDataKeys.NAME_SOUND_ENABLED));
			uiController.OnBestScoreUpdate();
			socialController.OnSocialInit();
			ChangeState(new RRStateAction(GameState.Menu, rrData));
		}

		//  FLOW
		//------------------------------------
		private void ChangeState(RRStateAction action)
		{
			if (printLog) Debug.Log("RRGameStepController - state " + action.NextGameState);

			uiController.OnShowUI(action);
			saveController.OnChangeState(action);
			socialController.OnChangeState(action);
			analyticsController.OnGameStateChange(action);
			// An action that starts a new game goes to the ads controller's OnMayOpenAds instead
			// of its OnChangeState. States other than Paused and Play leave Time.timeScale
			// unchanged.
			if (action.NewGame)
				adsController.OnMayOpenAds(action);
			else
				adsController.OnChangeState(action);

			// Game time stops while paused and runs again in play.
			if (action.NextGameState == GameState.Paused)
				Time.timeScale = 0f;
			else if (action.NextGameState == GameState.Play)
				Time.timeScale = 1f;
		}

		private void OnStartGameRequest(RRStateAction action)
		{
			// The reset comes first, then the start update counts the play. The state change comes
			// last, so the UI shows the cleared score.
			rrGameplay.ResetGameplay();
			rrGameplay.UpdateVariablesAndDataAtGameStart();
			ChangeState(action);
		}

		/// <summary>
		/// The game reports its player's death here: the first one offers to continue, a later one ends
		/// the game.
		/// </summary>
		public void OnPlayerDeath()
		{
			// In ExampleGameplay, a death counts as the first until a rewarded video has finished,
			// which allows one continue per game.
			if (rrGameplay.IsFirstDeath())
			{
				rrGameplay.FirstDeathHandle();
				ChangeState(new RRStateAction(GameState.RecapFirst, rrData));
			}
			else
			{
				EndGame();
			}
		}

		private void OnAdsCheckpointResult(RRAdsShowResult result)
		{
			rrGameplay.SetRewardedVideoResult(result);
			// Any result other than Finished ends the game at once.
			if (result == RRAdsShowResult.Finished)
			{
				rrGameplay.SetHowToContinueGameplayAfterAds();
				// After this, the next death ends the game. Play resumes when the UI raises its
				// countdown-end event.
				uiController.OnHandleContinue();
			}
			else
			{
				EndGame();
			}
		}

		private void OnContinueCountDownEnd()
		{
			ChangeState(new RRStateAction(GameState.Play, rrData));
		}

		private void EndGame()
		{
			rrGameplay.DefinitiveDeathHandle();
			rrGameplay.UpdateVariablesAndDataAtGameEnd();
			// Order matters: the totals and best score are updated before the achievement check,
			// which reads the best score for score_10. The save comes after every change, and
			// analytics is told once the save is done.
			rrGameplay.IncrementTotalScoreData();
			if (rrGameplay.IsNewBestScoreReached())
			{
				rrGameplay.SetActualAsBestScore();
				uiController.OnBestScoreUpdate();
				socialController.OnBestScoreUpdate();
			}
			socialController.OnAchievementsCheck();
			saveController.OnSaveData();
			analyticsController.OnSaveCompleted();
			ChangeState(new RRStateAction(GameState.RecapFinal, rrData));
		}

		//  AUDIO SETTINGS
		//------------------------------------
		private void OnMusicChangeRequest()
		{
			// The flipped flag is saved at once, so the setting persists without finishing a game.
			SetMusic(!rrData.GetValue<bool>(RRDataKeys.NAME_MUSIC_ENABLED));
			saveController.OnSaveData();
		}

		private void OnSoundChangeRequest()
		{
			SetSound(!rrData.GetValue<bool>(RRDataKeys.NAME_SOUND_ENABLED));
			saveController.OnSaveData();
		}

		/// <summary>
		/// Both follow the music flag: each is set to the opposite of the music's current state.
		/// </summary>
		private void OnMusicSoundChangeRequest()
		{
			// Music on with sound off turns both off; music off with sound on turns both on.
			bool turnOn = !rrData.GetValue<bool>(RRDataKeys.NAME_MUSIC_ENABLED);
			SetMusic(turnOn);
			SetSound(turnOn);
			saveController.OnSaveData();
		}

		private void SetMusic(bool enable)
		{
			if (printLog) Debug.Log("RRGameStepController - music " + (enable ? "on" : "off"));
			rrData.SetValue(RRDataKeys.NAME_MUSIC_ENABLED, enable);
			// The volume is all or nothing: 1 when on, 0 when off.
			IZSingleton<AudioLogic>.Instance.MusicVolume = enable ? 1f : 0f;
			if (enable)
				uiController.OnMusicEnable();
			else
				uiController.OnMusicDisable();
		}

		private void SetSound(bool enable)
		{
			if (printLog) Debug.Log("RRGameStepController - sound " + (enable ? "on" : "off"));
			rrData.SetValue(RRDataKeys.NAME_SOUND_ENABLED, enable);
			IZSingleton<AudioLogic>.Instance.SoundVolume = enable ? 1f : 0f;
			if (enable)
				uiController.OnSoundEnable();
			else
				uiController.OnSoundDisable();
		}

		//  PURCHASES AND SOCIAL
		//------------------------------------
		private void OnInAppPurchase()
		{
			// The purchase is saved right away rather than at the next game end.
			adsController.OnInAppPurchaseAction();
			saveController.OnSaveData();
		}

		private void OnSocialStatus(SocialStatus socialStatus)
		{
			uiController.OnSocialStatus(socialStatus);
			// The social buttons are usable only while the status is Connected.
			uiController.rrUIHandler.UpdateSocialButtonUsability(socialStatus == SocialStatus.Connected);
		}
	}
}
