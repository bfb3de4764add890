/*
 * Base save handler that holds the shared rrData. CreateRRSaveData does nothing here, and SaveData
 * and LoadData throw UnityException unless overridden. CheckAndSetUserId resets the data to
 * defaults and saves when the stored user id differs.
 */
using UnityEngine;

namespace DraraTra
{
	public class RRSaveDataHandler : MonoBehaviour {

		[HideInInspector]
		public RRData rrData;


		//CREATION
		//--------------------------
		public virtual void CreateRRSaveData() {
		}

		//SAVE
		//--------------------------
		public virtual void SaveData() {
			throw new UnityException("RRSaveDataHandler.SaveData - MUST OVERRIDE");
		}
	
		//LOAD
		//--------------------------
		public virtual void LoadData() {

			throw new UnityException("RRSaveDataHandler.LoadData - MUST OVERRIDE");
		}

		//USER ID
		//--------------------------
		public void CheckAndSetUserId( string userId ) {

			if (userId.CompareTo(rrData.GetValue<string>(RRDataKeys.NAME_USER_ID)) == 0) {
				return;
			}

			rrData.CreateDefaultData();
			rrData.SetValue(RRDataKeys.NAME_USER_ID, userId);
			SaveData();
		}
		
	}
}
