using UnityEngine;
using System.Collections;
using System; //non so perchè ma senza non va

namespace DraraTra
{
	[Prefab("UIController")]
	public class UIController:IZSingleton<UIController>  //Singleton!
	{	
		//---------------
		//Common framework
		//---------------
		private RRData rrData;
		public string firstHalfShareText;
		public string secondHalfShareText;
		public string playStoreLink;
		public string appStoreLink;
		[Tooltip("Assign here the prefab of UI, which has to include a RRUIHandler component.")]
		public GameObject UIPrefab;
		[HideInInspector] //called from external systems

		//other stuff
		public RRUIHandler rrUIHandler;


		
		//---------------
		//Gameplay framework
		//---------------
		[HideInInspector] //called from external systems
		public GameState uiGameState = GameState.Splashscreen;
		private bool showingAds = false;

		//---------------
		//Extra framework stuff
		//---------------
		[HideInInspector] //some language stuff
		public SocialStatus gameSocialStatus = SocialStatus.Disconnected;



		//PUBLIC VARIABLES
		public bool printLog = false;
		public float buttonDelay = 0.35f;
		
		
		//ACTIONS FOR EVENT HANDLING
		//TO MENU
		//input events Actions
		public event GameStateAction StartGameRequestUIEvent;
		public event GameStateAction PauseMenuRequestUIEvent;
		public event GameStateAction ResumeGameRequestUIEvent;
		public event GameStateAction OpenMainMenuRequestUIEvent;
		
		public event GameNotification SoundChangeRequestUIEvent;
		public event GameNotification MusicChangeRequestUIEvent;
		public event GameNotification MusicSoundChangeRequestUIEvent;
		public event AudioEventHandler AudioPlayRequestUIEvent;
		
		public event GameNotification LeaderboardsShowRequestUIEvent;
		public event GameNotification AchievementsShowRequestUIEvent;
		
		//InAppPurchases events
		public event GameCheckpointProposalInput CheckpointProposalInputEvent; //container action, to hit with GameStateAction
		public event GameInAppPurchase InAppPurchaseRequestUIEvent;
		public event GameNotification InAppPurchaseRestoreEvent;
		public event GameNotification ContinueCountDownEndEvent;

		//Analytics events
		public event AnalyticsEventHit AnalyticsButtonPressedEvent;
		
		
		
		//METHODS
		//first initialization!
		public void OnDataInitSpread(RRData _rrData)
		{
			rrData = _rrData;
		}
		
		//main init method!
		public override void Init()
		{
			//Load UI Prefab and add it to our scene
			if(UIPrefab != null)
			{				
				// Instantiate places a copy of the assigned prefab in the scene; every later
				// rrUIHandler call depends on that copy carrying an RRUIHandler component.
				GameObject tmpUIPrefabInstatiated = GameObject.Instantiate(UIPrefab);
				rrUIHandler = tmpUIPrefabInstatiated.GetComponent<RRUIHandler>();
				if(rrUIHandler != null)
				{
					//Set the buttons of the prefab in a way to be mutually exclusive and to have a normal audio wrapper
					rrUIHandler.EnableAudioInButtons();
				}
				else
				{
					// Init goes on after this error with rrUIHandler null, so any later OnShowUI,
					// score update or ads call throws.
					Debug.LogError("ERROR - UIPrefab does not contain a valid RRUIHandler component");
				}
			}
			else
			{
				Debug.LogAssertion("WARNING - UIPrefab not assigned to UIController prefab, created default example UI");
				// Resources.Load finds "UI_example_game" only under a Resources folder; if it is
				// absent, UIPrefab becomes null and the Instantiate call below throws.
				UIPrefab = Resources.Load("UI_example_game") as GameObject; //Create an example one!
				GameObject tmpUIPrefabInstatiated = GameObject.Instantiate(UIPrefab);
				if(tmpUIPrefabInstatiated != null)
				{	
					rrUIHandler = tmpUIPrefabInstatiated.GetComponent<RRUIHandler>();
					if(rrUIHandler != null)
					{
						// This branch sets the state back to Splashscreen explicitly, so
						// OnShowUI's first transition starts from the same state as the
						// assigned-prefab path.
						uiGameState = GameState.Splashscreen;
						//Set the buttons of the prefab in a way to be mutually exclusive and to have a normal audio wrapper
						rrUIHandler.EnableAudioInButtons();
					}
					else
					{
						Debug.LogError("ERROR - UI_example_game does not contain a valid RRUIHandler component");
					}
				}
			}
		}
		
		//main game methods called from Controller
		public void OnShowUI(RRStateAction action)
		{
			//Show the UI in a way or another, depending on the GameState
			switch(action.NextGameState)
			{
			// Splashscreen shows nothing, yet uiGameState is still updated below, so later button
			// checks see Splashscreen.
			case GameState.Splashscreen:
				break;
			case GameState.Menu:
				rrUIHandler.ShowUI(GameState.Menu,rrData);
				break;
			case GameState.Play:
				rrUIHandler.ShowUI(GameState.Play,rrData);
				break;
			case GameState.Paused:
				rrUIHandler.ShowUI(GameState.Paused,rrData);
				break;
			case GameState.RecapFirst:  //great for continues!!!
				rrUIHandler.ShowUI(GameState.RecapFirst,rrData);
				break;
			case GameState.RecapFinal:
				rrUIHandler.ShowUI(GameState.RecapFinal,rrData);
				break;
			// Unlisted states also fall through to the state update, so the recorded state can
			// differ from what is on screen.
			default:
				break;
			}
			// The state is recorded after the screen is shown; the OnButton guards read this
			// value, so a transition that skips OnShowUI leaves those guards on the old state.
			uiGameState = action.NextGameState;
		}
		
		public void OnHandleContinue()
		{
			rrUIHandler.OnHandleContinue();
		}

		public void OnHandleOpenAds()
		{
			// Only the handler and the flag change here; the game state stays as it was, so the
			// Call methods still log analytics under the state from before the ad.
			rrUIHandler.EnableButtons(false); //unmount all buttons except the ones intended for ads
			showingAds = true;
		}
		
		public void OnHandleCloseAds()
		{
			rrUIHandler.EnableButtons(true); //reenamble all buttons except the ones intended for ads
			showingAds = false;
		}

		//We handle here all the things that are in the HUD (score, etc)
		public void OnActualScoreUpdate()
		{
			rrUIHandler.OnActualScoreUpdate(rrData.GetValue<int>(RRDataKeys.NAME_ACTUAL_SCORE).ToString());
		}

		public void OnBestScoreUpdate()
		{
			rrUIHandler.OnBestScoreUpdate(rrData.GetValue<int>(RRDataKeys.NAME_BEST_SCORE).ToString());
		}
		
		public void OnSocialStatus(SocialStatus _socialStatus)
		{
			//other language stuff
			gameSocialStatus = _socialStatus;
		}
		
		public void OnMusicEnable()
		{
			rrUIHandler.ChangeMusicImages(true);
		}
		
		public void OnMusicDisable()
		{
			rrUIHandler.ChangeMusicImages(false);
		}
		
		public void OnSoundEnable()
		{
			rrUIHandler.ChangeSoundImages(true);
		}
		
		public void OnSoundDisable()
		{
			rrUIHandler.ChangeSoundImages(false);
		}
		
		//CALLED EXTERNALLY 
		//called externally by some scripts that handle the game logic for UIController events (for instange the continue countdown indipendent from UI)
		public void CallPlayRequest()
		{
			// The request is still checked against uiGameState, so an external caller outside Menu
			// or RecapFinal gets only a logged error.
			OnButtonPlay ();
		}
		
		//CALLED EXTERNALLY 
		//called externally by some scripts that handle the game logic for UIController events (for instange the gesture or vocal input)
		public void CallPauseRequest()
		{
			OnButtonPause ();
		}	
		
		//CALLED EXTERNALLY 
		//called externally by some scripts that handle the game logic for UIController events (for instange the gesture or vocal input)
		public void CallResumeRequest()
		{
			OnButtonResume();
		}	
		
		//CALLED EXTERNALLY 
		//called externally by some scripts that handle the game logic for UIController events (for instange the gesture or vocal input)
		public void CallMainMenuRequest()
		{
			OnButtonMainMenu();
		}	
		
		//OnButtonPlay
		private void OnButtonPlay()
		{	if((uiGameState == GameState.Menu)||(uiGameState == GameState.RecapFinal))
			{				
				RRStateAction tmpAction = new RRStateAction(GameState.Play, true);
				
				//Analytics part
				switch(uiGameState)
				{
					case GameState.Menu:
						//Analytics
						CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_MENU, RRAnalyticsKeys.LABEL_MENU_PLAY, -1);
					break;
					case GameState.RecapFinal:
						//Analytics
						CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_RECAP_FINAL, RRAnalyticsKeys.LABEL_RECAP_FINAL_PLAY, -1);
					break;
				}
				
				// The event is raised without a null check, so it throws NullReferenceException if
				// nothing has subscribed; the same holds for every event raised in this class.
				StartGameRequestUIEvent(tmpAction);
			}	
			else
			{
				Debug.LogError("UIController.OnButtonPlay - problem - "+uiGameState.ToString());
			}
		}
		
		//OnButtonPause
		private void OnButtonPause()
		{			
			if(uiGameState == GameState.Play)
			{				
				// The (RRData) cast chooses the RRData overload of the constructor, since a bare
				// null would not pick a single overload.
				RRStateAction tmpAction = new RRStateAction(GameState.Paused, (RRData)null);
				//Analytics
				CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_INGAME, RRAnalyticsKeys.LABEL_INGAME_PAUSE, -1);
				
				PauseMenuRequestUIEvent(tmpAction);
			}	
			else
			{
				Debug.LogError("UIController.OnButtonPause - problem - "+uiGameState.ToString());
			}
		}
		
		//OnButtonResume
		private void OnButtonResume()
		{
			if(uiGameState == GameState.Paused)
			{				
				RRStateAction tmpAction = new RRStateAction(GameState.Play, (RRData)null);
				//Analytics
				CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_PAUSE, RRAnalyticsKeys.LABEL_PAUSE_PLAY, -1);
				
				ResumeGameRequestUIEvent(tmpAction);
			}	
			else
			{
				Debug.LogError("UIController.OnButtonResume - problem - "+uiGameState.ToString());
			}
		}
		
		//OnButtonMainMenu
		private void OnButtonMainMenu()
		{				
			// Main menu is reachable only from Paused, RecapFirst or RecapFinal; Play has no
			// direct way back here.
			if((uiGameState == GameState.Paused)||(uiGameState == GameState.RecapFinal)||(uiGameState == GameState.RecapFirst))
			{				
				RRStateAction tmpAction = new RRStateAction(GameState.Menu, (RRData)null);
				
				//Analytics
				switch(uiGameState)
				{
				case GameState.Paused:
					CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_PAUSE, RRAnalyticsKeys.LABEL_PAUSE_MENU, -1);
					break;
				case GameState.RecapFirst:
					CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_RECAP_FIRST, RRAnalyticsKeys.LABEL_RECAP_FIRST_MENU, -1);
					break;
				case GameState.RecapFinal:
					CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_RECAP_FINAL, RRAnalyticsKeys.LABEL_RECAP_FINAL_MENU, -1);
					break;
				}

				OpenMainMenuRequestUIEvent(tmpAction);
			}
			else
			{
				Debug.LogError("UIController.OnButtonMainMenu - problem - "+uiGameState.ToString());
			}
		}

		public void CallContinueCountDownEnd ()
		{
			// Unlike the button handlers, this does not check the state and fires right away,
			// without the button delay.
			ContinueCountDownEndEvent();
		}

		//OnButtonAudioSomething
		public void CallAudioPlayRequest(RRAudioAction audioAction)
		{
			AudioPlayRequestUIEvent (audioAction);
		}
		
		//OnButtonMusicChange
		public void CallMusicChangeRequest()
		{//no button delay here!
			MusicChangeRequestUIEvent ();
		}
		
		//OnButtonSoundChange
		public void CallSoundChangeRequest()
		{//no button delay here!
			SoundChangeRequestUIEvent();		
		}
		
		//OnButtonSoundAndMusicChange
		public void CallMusicSoundChangeRequest()
		{
			// Music and sound toggle together, and only the music flag is read; turnOn is the
			// state after the toggle. For example, musicEnabled true gives turnOn false and logs
			// the OFF label.
			bool turnOn = !rrData.GetValue<bool>(RRDataKeys.NAME_MUSIC_ENABLED); 
			// Analytics are sent only for Menu, Paused and RecapFinal, but the change event below
			// fires in every state.
			switch(uiGameState)
			{
				case GameState.Menu:
					CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_MENU, turnOn ? RRAnalyticsKeys.LABEL_MENU_SOUND_ON : RRAnalyticsKeys.LABEL_MENU_SOUND_OFF, -1);
				break;
				case GameState.Paused:
					CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_PAUSE, turnOn ? RRAnalyticsKeys.LABEL_PAUSE_SOUND_ON : RRAnalyticsKeys.LABEL_PAUSE_SOUND_OFF, -1);
				break;
				case GameState.RecapFinal:
					CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_RECAP_FINAL, turnOn ? RRAnalyticsKeys.LABEL_RECAP_FINAL_SOUND_ON : RRAnalyticsKeys.LABEL_RECAP_FINAL_SOUND_OFF, -1);
				break;
			}
			MusicSoundChangeRequestUIEvent ();
		}
		
		//OnButtonShowLeaderboards
		public void CallLeaderboardsShowRequest()
		{
			//Analytics
			switch(uiGameState)
			{
				case GameState.Menu:
					CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_MENU, RRAnalyticsKeys.LABEL_MENU_SHOW_LEADERBOARDS, -1);
				break;
				case GameState.RecapFinal:
					CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_RECAP_FINAL, RRAnalyticsKeys.LABEL_RECAP_FINAL_SHOW_LEADERBOARDS, -1);
				break;
			}
			
			// The event field is read when the coroutine is created, so handlers that subscribe
			// during the delay are not called and ones that unsubscribe still are; a null field
			// throws only when the delay ends.
			StartCoroutine (DelayedButtonGameNotification(LeaderboardsShowRequestUIEvent));
		}
		
		//OnButtonShowAchievements
		public void CallAchievementsShowRequest()
		{
			//Analytics
			switch(uiGameState)
			{
				case GameState.Menu:
					CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_MENU, RRAnalyticsKeys.LABEL_MENU_SHOW_ACHIEVEMENTS, -1);
				break;
				case GameState.RecapFinal:
					CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_RECAP_FINAL, RRAnalyticsKeys.LABEL_RECAP_FINAL_SHOW_ACHIEVEMENTS, -1);
				break;
			}
			
			StartCoroutine (DelayedButtonGameNotification(AchievementsShowRequestUIEvent));
		}
		
		public void CallCheckpointProposalInput(bool result)
		{
			//Analytics
			if(result)
			{
				CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_RECAP_FIRST, RRAnalyticsKeys.LABEL_RECAP_FIRST_CONTINUE, -1);
			}
			else
			{
				CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_RECAP_FIRST, RRAnalyticsKeys.LABEL_RECAP_FIRST_RESTART, -1);
			}
			// true means continue and false means restart, and both are reported under RecapFirst
			// whatever the current state is.
			CheckpointProposalInputEvent(result);
		}
		
		//OnButtonBuyPackage
		public void CallInAppPurchase(string purchaseItemId)
		{
			//Analytics
			switch(uiGameState)
			{
				case GameState.Menu:
					// Analytics always use the remove-ads label, whatever purchaseItemId is
					// passed.
					CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_MENU, RRAnalyticsKeys.LABEL_MENU_REMOVE_ADS, -1);
				break;
				case GameState.RecapFinal:
					CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_RECAP_FINAL, RRAnalyticsKeys.LABEL_RECAP_FINAL_REMOVE_ADS, -1);
				break;
			}
			StartCoroutine (DelayedButtonGameInAppPurchase(InAppPurchaseRequestUIEvent, purchaseItemId));
		}
		
		//OnButtonRestorePackage
		public void CallInAppPurchaseRestore()
		{
			//Analytics
			switch(uiGameState)
			{
				case GameState.Menu:
					CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_MENU, RRAnalyticsKeys.LABEL_MENU_IOS_RESTORE, -1);
				break;
				case GameState.Paused:
					CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_PAUSE, RRAnalyticsKeys.LABEL_PAUSE_IOS_RESTORE, -1);
				break;
				case GameState.RecapFinal:
					CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_RECAP_FINAL, RRAnalyticsKeys.LABEL_RECAP_FINAL_IOS_RESTORE, -1);
				break;
			}
			StartCoroutine (DelayedButtonGameNotification(InAppPurchaseRestoreEvent));
		}
		
		//OnButtonShareMedia
		public void CallShareMedia()
		{

			string shareText = firstHalfShareText  + " " + rrData.GetValue<int>(RRDataKeys.NAME_ACTUAL_SCORE) + " " + secondHalfShareText;
			// On platforms other than Android and iOS no link is added, but the share is still
			// sent.
			if(Application.platform == RuntimePlatform.Android)
			{
				shareText = shareText + " " + playStoreLink;
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				shareText = shareText + " " + appStoreLink;
			}
			
			//Analytics
			CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_RECAP_FINAL, RRAnalyticsKeys.LABEL_RECAP_FINAL_SHARE, -1);
			// RRSocial.Instance is resolved now, so the singleton has to exist at press time as
			// well as after the delay.
			StartCoroutine (DelayedButtonActionTwoStrings(RRSocial.Instance.RR_ShareUtility_Share, "Share", shareText));
		}

		//OnButtonRateUs
		public void CallRate()
		{
			//Analytics
			CallAnalyticsButtonPressed(RRAnalyticsKeys.CATEGORY_UI_ACTION, RRAnalyticsKeys.ACTION_MENU, RRAnalyticsKeys.LABEL_MENU_RATE, -1);

			// On other platforms the rate button does nothing apart from the analytics call above.
			if(Application.platform == RuntimePlatform.Android)
			{
				StartCoroutine (DelayedButtonActionString(Application.OpenURL	, playStoreLink));
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				StartCoroutine (DelayedButtonActionString(Application.OpenURL	, appStoreLink));
			} 
		}

		//call analytics button pressed
		protected void CallAnalyticsButtonPressed(string _category, string _action, string _label, int _value)
		{
			//Tracking an event. suggested if the buttons can switch analytics sending
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				AnalyticsButtonPressedEvent(_category, _action, _label, _value);   //Analytics event 
			}

		}
		
		//EASE TO USE METHODS
		public void EnableUIController (bool _enable)
		{
			if(printLog == true)
				Debug.Log("UIController.EnableUIController "+_enable);
			
			// Calling this before Init has set rrUIHandler throws.
			rrUIHandler.OnForceShowMenuUI(_enable);
		}

		//COROUTINES
		//Used not only for buttons, but for those functions that need to ensure the running of GameDataController first and foremost
		IEnumerator DelayedButtonActionTwoStrings(Action<string, string> _method, string _firstParameter, string _secondParameter)
		{
			// WaitForRealSeconds waits in unscaled time, so the delay still ends while the game is
			// paused with a time scale of 0. The default 0.35 seconds lets the button click sound
			// play before the action runs.
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(buttonDelay));
			_method(_firstParameter, _secondParameter);
		}
		
		IEnumerator DelayedButtonActionString(Action<string> _method, string _parameter)
		{
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(buttonDelay));
			_method(_parameter);
		}

		IEnumerator DelayedButtonGameInAppPurchase(GameInAppPurchase _method, string _parameter)
		{
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(buttonDelay));
			_method(_parameter);
		}
		
		IEnumerator DelayedButton(Action _method)
		{
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds (buttonDelay));
			_method();
		}
		
		IEnumerator DelayedButtonGameNotification(GameNotification _buttonEventToCall)
		{
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds (buttonDelay));
			_buttonEventToCall();
		}
	}
}
