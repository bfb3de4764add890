/*
 * Singleton that owns and drives the save handler. Init resolves an RRSaveDataHandler and then
 * creates, loads and marks the data as loaded, in that order, so loaded becomes true only after
 * LoadData returns without throwing. Save, load and user id requests pass straight to the handler.
 * OnDataInitRequest hands the handler's rrData to DataInitEvent subscribers.
 */
using UnityEngine;

namespace DraraTra
{
	[Prefab("SaveController")]
	public class SaveController : IZSingleton<SaveController>
	{ 	
		private GameState gameState;

		public RRSaveDataHandler rrSaveHandler;

		[HideInInspector]
		public bool loaded = false;
	
		public event GameDataInit DataInitEvent;
		
		//  INITIALIZATION
		//------------------------------------
		public override void Init( ) 
		{	
			gameState = GameState.Splashscreen;
			CheckRRSaveHandler();
			CreateSaveData();
			LoadData();
			loaded = true;
		}
		
		public void OnChangeState(RRStateAction action ) {
			gameState = action.NextGameState;
		}

		//  CALL DATA INIT
		//-----------------------------------
		public void OnDataInitRequest()
		{
			DataInitEvent(rrSaveHandler.rrData);
		}

		//  CREATION
		//----------------------------
		private void CreateSaveData() {

			rrSaveHandler.CreateRRSaveData();
		}

		//  SAVE
		//----------------------------
		public void OnSaveData() {
		
			rrSaveHandler.SaveData();
		}
		
		//  LOAD
		//----------------------------
		public void LoadData() {
			rrSaveHandler.LoadData();
		}

		//  USER ID
		//-------------------------------
		public void OnUserIdInit( string userId) {
			rrSaveHandler.CheckAndSetUserId(userId);
		}
	





		//  HANDLERS
		//-------------------------------

		private bool CheckRRSaveHandler() {
			
			if (rrSaveHandler != null) {
				return true;
			}

			// Falls back first to a handler on the same GameObject and then adds a base
			// RRSaveDataHandler, so the method always returns true and leaves rrSaveHandler
			// non-null.
			rrSaveHandler = GetComponent<RRSaveDataHandler>();

			if (rrSaveHandler != null) {
				return true;
			}

			Debug.LogError("WARNING - SaveController.CheckRRSaveHandler - rrSaveBuilder is NULL");
			Debug.LogAssertion("WARNING - SaveController.CheckRRSaveHandler - created RRSaveDataHandler as default");
				
			rrSaveHandler = gameObject.AddComponent<RRSaveDataHandler>();
			return true;
		}
	}
}
