/*
 * Base UI component in two halves: virtual display methods whose base versions only log, and
 * non-virtual button handlers that forward each press to the matching Call method on the
 * UIController singleton. OnButtonDeletePurchase is the exception and goes straight to
 * InAppPurchaseController.
 */
using UnityEngine;

namespace DraraTra
{
	public class RRUIHandler : MonoBehaviour {

	

		//SHOW UI
		//----------------
		//ENABLE
		public virtual void ShowUI (GameState state, RRData _rrData)
		{
			Debug.LogError("RRUIHandler.ShowUI - MUST EXTEND RRUIHandler -> OVERRIDE ShowUI ");
		}

		//FORCE MENU
		//----------------
		public virtual void OnForceShowMenuUI(bool _enable) 
		{
		
			Debug.LogError("RRUIHandler.OnForceShowMenuUI - MUST EXTEND RRUIHandler -> OVERRIDE OnForceShowMenuUI ");
	   
		}


		//CONTINUE
		//-------------------------

		public virtual void OnHandleContinue() {
			Debug.LogError("RRUIHandler.OnHandleContinue - MUST EXTEND RRUIHandler -> OVERRIDE OnHandleContinue ");
		}

		//CHECKPOINT PROPOSAL
		//--------------------------------------------
	
		public virtual void ShowCheckpointProposalUI(bool enable) {
		
			Debug.LogError("RRUIHandler.ShowCheckpointProposalUI - MUST EXTEND RRUIHandler -> OVERRIDE ShowCheckpointProposalUI ");
	   
		}

	


		//SOCIAL STUFF
		public virtual void UpdateSocialButtonUsability(bool enable) {
			Debug.LogError("RRUIHandler.UpdateSocialButtonUsability - MUST EXTEND RRUIHandler -> OVERRIDE UpdateSocialButtonUsability ");
		}


		//END GAME
		//-------------------
		public virtual void EnableButtons(bool enable) {
			Debug.LogError("RRUIHandler.EnableButtons - MUST EXTEND RRUIHandler -> OVERRIDE EnableButtons ");
		}

		public virtual void UpdateEndGameScore( string actualScoreValue ) {
			Debug.LogError("RRUIHandler.UpdateEndGameScore - MUST EXTEND RRUIHandler -> OVERRIDE UpdateEndGameScore ");
	
		}


		//SCORE
		//---------------------------

		public virtual void OnActualScoreUpdate ( string _actualScore ) {
			// Unlike the other base methods, this one logs with Debug.Log rather than
			// Debug.LogError.
			Debug.Log("OnActualScoreUpdate MUST OVERRIDE");
		
		}

		public virtual void OnBestScoreUpdate ( string _bestScore ) {
			Debug.LogError("OnBestScoreUpdate MUST OVERRIDE");
		}



		//AUDIO STUFF
		//-----------------------------

		public virtual void EnableAudioInButtons() {
		
			Debug.LogError("RRUIHandler.EnableAudioInButtons - MUST EXTEND RRUIHandler -> OVERRIDE EnableAudioInButtons ");
	   
		}


		public virtual void ChangeMusicImages( bool enable ) {
		
			Debug.LogError("RRUIHandler.ChangeMusicImages - MUST EXTEND RRUIHandler -> OVERRIDE ChangeMusicImages ");
	   
		}

		public virtual void ChangeSoundImages( bool enable ) {
		
			Debug.LogError("RRUIHandler.ChangeSoundImages - MUST EXTEND RRUIHandler -> OVERRIDE ChangeSoundImages ");
	   
		}

		//CALL TO UIC
		public void OnButtonMusic(){
			// These handlers keep no state of their own and only pass the press on.
			IZSingleton<UIController>.Instance.CallMusicChangeRequest( );
		}

		public void OnButtonSound(){
			IZSingleton<UIController>.Instance.CallSoundChangeRequest( );
		}
		public void OnButtonSoundMusic(){
			IZSingleton<UIController>.Instance.CallMusicSoundChangeRequest( );
		}




		//SOCIAL STUFF
		//-------------------
		//Leaderboards
		public void OnButtonShowLeaderboards() {
			IZSingleton<UIController>.Instance.CallLeaderboardsShowRequest();
		}
	
		public void OnButtonRate() {
			IZSingleton<UIController>.Instance.CallRate();
		}

		//Achievements
		public void OnButtonShowAchievements() {
			IZSingleton<UIController>.Instance.CallAchievementsShowRequest();
		}



		//Share media
		public void OnButtonShareMedia() {
		
			IZSingleton<UIController>.Instance.CallShareMedia( );
		}



		//BUTTON PLAY, PAUSE, MENU
		//------------------------------------------
		public void OnButtonPlay() {

			IZSingleton<UIController>.Instance.CallPlayRequest( );
		}

		public void OnButtonPause() {
		
			IZSingleton<UIController>.Instance.CallPauseRequest( );
		}

		public void OnButtonResume() {
		
			IZSingleton<UIController>.Instance.CallResumeRequest( );
		}

		public void OnButtonMainMenu() {
		
			IZSingleton<UIController>.Instance.CallMainMenuRequest( );
		}



		//BUTTON CHECKPOINT
		//-----------------------------
		public void OnButtonCheckpointProposal( bool result ) {

			// Only a positive answer hides the proposal UI here; a negative one is forwarded
			// without calling ShowCheckpointProposalUI.
			if (result) ShowCheckpointProposalUI(false);

			IZSingleton<UIController>.Instance.CallCheckpointProposalInput( result );
		}

		//to fix for NGUI - overload
		public void OnButtonCheckpointProposalPositiveNGUI() {
		
			// Fixed-argument versions of OnButtonCheckpointProposal for bindings without a
			// parameter. Unlike it, they never call ShowCheckpointProposalUI(false).
			IZSingleton<UIController>.Instance.CallCheckpointProposalInput( true );
		}

		public void OnButtonCheckpointProposalNegativeNGUI() {
		
			IZSingleton<UIController>.Instance.CallCheckpointProposalInput( false );
		}


		//IN APP PURCHASE BUTTONS
		//--------------------------------
		public void OnButtonInAppPurchase(string _purchaseItemId) {
			IZSingleton<UIController>.Instance.CallInAppPurchase(_purchaseItemId);
		}

		//to fix for NGUI
		public void OnButtonInAppPurchaseNGUI() {
			// Always requests the remove-ads product id from RRDataKeys.
			IZSingleton<UIController>.Instance.CallInAppPurchase(RRDataKeys.IN_APP_PURCHASE_REMOVE_ADS);
		}

		public void OnButtonRestorePurchase() {
			IZSingleton<UIController>.Instance.CallInAppPurchaseRestore();
		}

		public void OnButtonDeletePurchase() {
			// Bypasses UIController and clears both the local purchase flags and the store's
			// non-consumable records.
			IZSingleton<InAppPurchaseController>.Instance.OnDeleteEveryPurchase();
		}
	}
}
