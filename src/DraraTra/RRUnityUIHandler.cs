/*
 * Drives a Unity UI from game events by writing score strings into Text arrays, switching panels
 * by GameState, and sliding panels in and out through their RRTweenSlide components. ShowUI is the
 * central dispatcher. It shows tweened panels with CompareUI and removes them with UnCompareUI or
 * UnCompareImmediatelyUI, and it uses SetActive only for the plain panels and for hard hiding.
 * Button-wide actions (interactability and click sound) walk the four panels inGameUI, recapUI,
 * mainUI and pauseUI, including inactive children. The continue countdown runs in two steps:
 * OnHandleContinue shows it and starts it, then ContinueCountdownEndRequest notifies UIController
 * and hides it.
 */
using System;
using DraraTra;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DraraTra
{
	/// <summary>
	/// Extended UI Handler for working with Unity's UI system
	/// </summary>
	public class RRUnityUIHandler : RRUIHandler {

		/// <summary>
		/// When this is AudioSourceType.None, AddAudioToButtons attaches no listeners. Otherwise it
		/// is the sound requested on every button click.
		/// </summary>
		[SerializeField]
		private AudioSourceType buttonUISound;
		public GameObject inGameUI;
		public GameObject pauseUI;
		public GameObject mainUI;
		public GameObject recapUI;
		public GameObject checkpointProposalUI;
		public GameObject continueCountdownUI;

		public GameObject[] restorePurchaseGameObjects;

		/// <summary>
		/// Each score update writes the same string into every non-null entry of its array, so null
		/// slots in the inspector are simply skipped.
		/// </summary>
		public Text[] gameScoretext;
		public Text[] highestScoretext;
		public Text[] endGameScoreText;


		[SerializeField]
		private ImageComponentElement[] soundImageComponents;
		[SerializeField]
		private ImageComponentElement[] musicImageComponents;
		

		/// <summary>
		/// Must be called when a "game object" must update its score (via UnityEngine.UI)
		/// </summary>
		/// <param name="_actualScore"></param>
		public override void OnActualScoreUpdate(string _actualScore)
		{
			for(int i=0;i<gameScoretext.Length;i++) {
				if(gameScoretext[i]!=null) {
					gameScoretext[i].text = _actualScore;
				}
			}
		}

		/// <summary>
		/// Must be called when end of game is called and an UI element must be updated to represent actual score
		/// </summary>
		/// <param name="actualScoreValue"></param>
		public override void UpdateEndGameScore(string actualScoreValue)
		{
			for(int i=0;i<endGameScoreText.Length;i++) {
				if(endGameScoreText[i]!=null) {
					endGameScoreText[i].text = actualScoreValue;
				}
			}
		}


		/// <summary>
		/// Must be called when a "game object" must update its best score (via UnityEngine.UI)
		/// </summary>
		/// <param name="_bestScore"></param>
		public override void OnBestScoreUpdate(string _bestScore)
		{
			for(int i=0;i<highestScoretext.Length;i++) {
				if(highestScoretext[i]!=null) {
					highestScoretext[i].text = _bestScore;
				}
			}
		}


		/// <summary>
		/// Toggles the main menu directly, outside the GameState rules that ShowUI applies.
		/// </summary>
		public override void OnForceShowMenuUI(bool _enable)
		{
			mainUI.SetActive(_enable);
		}
		
		
		/// <summary>
		/// Must be called when a UI state change is requested
		/// </summary>
		/// <param name="_state"></param>
		/// <param name="_rrData"></param>
		public override void ShowUI(GameState _state, RRData _rrData)
		{
			// The in-game panel is active only in Play and deactivated for every other state.
			if (inGameUI != null){
				if (_state == GameState.Play)
					inGameUI.SetActive(true);
				else
					inGameUI.SetActive(false);
			}

			if (recapUI != null){
				// In RecapFinal, the final score is read from _rrData as an int and written to
				// endGameScoreText before the panel slides in, so the recap opens with the current
				// value. _rrData is read only in this branch.
				if (_state == GameState.RecapFinal){
					UpdateEndGameScore(_rrData.GetValue<int>(RRDataKeys.NAME_ACTUAL_SCORE).ToString());

					RRTweenSlide rrTweenSlide = recapUI.GetComponent<RRTweenSlide>();

					if(rrTweenSlide!=null) {
						rrTweenSlide.CompareUI();
					} else {
						Debug.LogAssertion("RRTweenSlide is null on "+recapUI.name);
					}
				}
				else if(_state == GameState.Play && recapUI.activeSelf) {
					RRTweenSlide rrTweenSlide = recapUI.GetComponent<RRTweenSlide>();
					
					if(rrTweenSlide!=null) {
						rrTweenSlide.UnCompareUI();
					} else {
						Debug.LogAssertion("RRTweenSlide is null on "+recapUI.name);
					}
				}
				else{
					recapUI.SetActive(false);
				}
			}


			if (mainUI != null){
				if (_state == GameState.Menu)
					mainUI.SetActive(true);
				else
					mainUI.SetActive(false);
			}

			if (pauseUI != null){

				// The pause panel follows the same rule as the recap: slide in on Paused, slide
				// out when Play resumes while it is active, and deactivate otherwise.
				if (_state == GameState.Paused){
					RRTweenSlide rrTweenSlide = pauseUI.GetComponent<RRTweenSlide>();

					if(rrTweenSlide!=null) {
						rrTweenSlide.CompareUI();
					} else {
						Debug.LogAssertion("RRTweenSlide is null on "+pauseUI.name);
					}

				}
				else if(_state == GameState.Play && pauseUI.activeSelf) {
					RRTweenSlide rrTweenSlide = pauseUI.GetComponent<RRTweenSlide>();
					
					if(rrTweenSlide!=null) {
						rrTweenSlide.UnCompareUI();
					} else {
						Debug.LogAssertion("RRTweenSlide is null on "+pauseUI.name);
					}

				}
				else{
					pauseUI.SetActive(false);
				}
			}


			if(checkpointProposalUI!=null) {

				// The checkpoint proposal slides in on RecapFirst. In any other state it is
				// removed with UnCompareImmediatelyUI, but only if it is active. Unlike the other
				// panels, it is never deactivated here.
				if(_state == GameState.RecapFirst) {
					RRTweenSlide rrTweenSlide = checkpointProposalUI.GetComponent<RRTweenSlide>();
					
					if(rrTweenSlide!=null) {
						rrTweenSlide.CompareUI();
					} else {
						Debug.LogAssertion("RRTweenSlide is null on "+checkpointProposalUI.name);
					}
				} else if(checkpointProposalUI.activeSelf){
					RRTweenSlide rrTweenSlide = checkpointProposalUI.GetComponent<RRTweenSlide>();
					
					if(rrTweenSlide!=null) {
						rrTweenSlide.UnCompareImmediatelyUI();
					} else {
						Debug.LogAssertion("RRTweenSlide is null on "+checkpointProposalUI.name);
					}
				}

			}

		}

		public override void OnHandleContinue()
		{

			// The object is activated first, then StartContinueCountdown is invoked by name
			// through SendMessage, so a component on continueCountdownUI must define a method with
			// exactly that name.
			continueCountdownUI.SetActive(true);

			//far partire il suo countdown
			continueCountdownUI.SendMessage("StartContinueCountdown");

		}

		/// <summary>
		/// Chiamato dalla UI del continua una volta finito il conto alla rovescia
		/// </summary>
		public void ContinueCountdownEndRequest()
		{

			// UIController is notified before the countdown panel is hidden.
			IZSingleton<UIController>.Instance.CallContinueCountDownEnd();

			continueCountdownUI.SetActive(false);
		}

		/// <summary>
		/// Must be called to either show or hide the checkpoint proposal ui
		/// </summary>
		/// <param name="enable"></param>
		public override void ShowCheckpointProposalUI(bool enable)
		{
			// Uses the same tween calls as the RecapFirst branch of ShowUI. Hiding is always
			// immediate, with no slide-out.
			RRTweenSlide rrTweenSlide = checkpointProposalUI.GetComponent<RRTweenSlide>();
					
			if(rrTweenSlide!=null) {

				if(enable) rrTweenSlide.CompareUI();
				else rrTweenSlide.UnCompareImmediatelyUI();

			} else {
				Debug.LogAssertion("ShowCheckpointProposalUI --- RRTweenSlide is null on "+checkpointProposalUI.name);
			}
		}

				

		public override void UpdateSocialButtonUsability(bool enable)
		{

			// Collects the tagged Image components under this handler's GameObject and keeps their
			// RGB while changing alpha only. For example, (1,1,1,1) becomes (1,1,1,0.5) when
			// disabled and returns to alpha 1 when enabled. Each image's Button is searched for
			// among its children, including inactive ones.
			Image[] socialImages = UtilFinder._GetComponentsOfChildrenWithTag<Image>(gameObject,RRKeys.TAG_SOCIAL_BUTTON);

			foreach(Image el in socialImages)
			{

				if(enable) {

					el.color = new Color(el.color.r,el.color.g,el.color.b,1f);

					Button theButton = el.gameObject.GetComponentInChildren<Button>(true);
					if(theButton!=null) {
						theButton.interactable = true;
					} else {
						Debug.Log("RRUnityUIHandler.UpdateSocialButtonUsability - TASTO SOCIAL NON TROVATO");
					}
				
				} else {

					el.color = new Color(el.color.r,el.color.g,el.color.b,0.5f);

					Button theButton = el.gameObject.GetComponentInChildren<Button>(true);
					if(theButton!=null) {
						theButton.interactable = false;
					} else {
						Debug.Log("RRUnityUIHandler.UpdateSocialButtonUsability - TASTO SOCIAL NON TROVATO");
					}

				}

			}
		}
		

		/// <summary>
		/// Only the four main panels are covered here, so buttons under checkpointProposalUI and
		/// continueCountdownUI keep their state.
		/// </summary>
		public override void EnableButtons(bool enable)
		{
			if (inGameUI != null){
				EnableButtonInGO(inGameUI,enable);
			}

			if (recapUI != null){
				EnableButtonInGO(recapUI,enable);
			}

			if (mainUI != null){
				EnableButtonInGO(mainUI,enable);
			}

			if (pauseUI != null){
				EnableButtonInGO(pauseUI,enable);
			}
		}


		private void EnableButtonInGO(GameObject obj, bool enable)
		{
			if (obj != null){
				// includeInactive is true, so buttons in hidden panels change too and keep that
				// state when the panel is shown later.
				Button[] buttons = obj.GetComponentsInChildren<Button>(true);
				for (int i=0;i<buttons.Length;i++){
					if (buttons[i]!=null){
						buttons[i].interactable = enable;
					}
				}
			}
		}

		/// <summary>
		/// Each call adds one more listener to every button, so calling it twice makes a single
		/// click send two play requests.
		/// </summary>
		public override void EnableAudioInButtons()
		{
			if (inGameUI != null){
				AddAudioToButtons(inGameUI);
			}
			
			if (recapUI != null){
				AddAudioToButtons(recapUI);
			}
			
			if (mainUI != null){
				AddAudioToButtons(mainUI);
			}
			
			if (pauseUI != null){
				AddAudioToButtons(pauseUI);
			}
		}
		
		
		private void AddAudioToButtons(GameObject obj)
		{
			if (buttonUISound != AudioSourceType.None){
				if (obj != null){
					Button[] buttons = obj.GetComponentsInChildren<Button>(true);
					for (int i=0;i<buttons.Length;i++){
						if (buttons[i]!=null){
							buttons[i].onClick.AddListener(PlayButtonUISound);
						}
					}
				}
			}
		}
		
		public  void PlayButtonUISound()
		{
			// Builds a Play action for buttonUISound and forwards it through the UIController
			// singleton instead of playing the sound here.
			RRAudioAction action = new RRAudioAction(AudioActionType.Play,buttonUISound,-1f);
			IZSingleton<UIController>.Instance.CallAudioPlayRequest(action);
		}

		public override void ChangeMusicImages(bool enable)
		{
			ChangeGroupImages(musicImageComponents,enable);
		}


		public  override void ChangeSoundImages(bool enable)
		{
			ChangeGroupImages(soundImageComponents,enable);
		}

		/// <summary>
		/// An element changes only when its Image and both sprites are assigned, and partially
		/// filled entries are left as they are. enable selects enabledSprite, otherwise
		/// disabledSprite.
		/// </summary>
		private void ChangeGroupImages(ImageComponentElement[] inputImages, bool enable)
		{
			if(inputImages!=null) {
				for(int i=0;i<inputImages.Length;i++) {
					if(inputImages[i] != null) {
						if(inputImages[i].imageComponent!=null && inputImages[i].enabledSprite!=null && inputImages[i].disabledSprite!=null) {
							if(enable){
								inputImages[i].imageComponent.sprite = inputImages[i].enabledSprite;
							} else {
								inputImages[i].imageComponent.sprite = inputImages[i].disabledSprite;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Serializable so the inspector can edit the soundImageComponents and musicImageComponents
	/// arrays that ChangeGroupImages reads.
	/// </summary>
	[Serializable]
	public class ImageComponentElement {
		public Image imageComponent;
		public Sprite enabledSprite;
		public Sprite disabledSprite;
	}
	
}
