/*
 * Keeps the purchase flags stored in rrData in line with the store that RRSocial reports, and
 * raises InAppPurchaseEvent after it writes them. Init registers the billing connection callbacks
 * and then starts billing. Once billing connects, every product id is checked against the store if
 * initialCheckPurchase is set. Purchases and restores register their result callbacks right before
 * starting the store call. Each product's flag is keyed by the product id itself, and on a
 * mismatch the store value is written locally.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DraraTra
{
	/// <summary>
	/// In app purchase controller. MUST BE CHECKED the singleton instance inside RRSocial component (in the scene hierarchy)
	/// </summary>
	[Prefab("InAppPurchaseController")]
	public class InAppPurchaseController : IZSingleton<InAppPurchaseController>
	{
		/// <summary>
		/// Null until OnDataInit runs. The purchase, restore, delete and check paths all use it, so
		/// OnDataInit must run before them, including before billing connects when
		/// initialCheckPurchase is set.
		/// </summary>
		private RRData rrData;

		public bool printLog;
	
		[Tooltip("At the beginning of the app it aligns the store state of every purchase to the local ones")]
		public bool initialCheckPurchase = true;
	 
		public event GameNotification InAppPurchaseEvent;
	 
		//  INITIALIZATION
		//------------------------------------
		public override void Init( )
		{ 
			InitInAppPurchase();
		}
	
		public void OnDataInit(RRData _rrData)
		{
			rrData = _rrData;
		}


		private void InitInAppPurchase() {
			RRSocial.Instance.RR_InAppPurchase_AddCallback_OnBillingConnectFinishedAction (SuccessOnBillingConnectFinishedAction, FailureOnBillingConnectFinishedAction);
			RRSocial.Instance.RR_InAppPurchase_Init ();
		}

		/// <summary>
		/// If the store already reports the product, no purchase flow starts: the local flag is set
		/// and the event is raised at once. Otherwise the result arrives later in
		/// SuccessOnPurchaseFlowFinishedAction or FailureOnPurchaseFlowFinishedAction.
		/// </summary>
		public void OnPurchaseElement(string _purchasedItemId) {

			if (printLog) Debug.Log("InAppPurchase.OnPurchaseElement - " + _purchasedItemId);

			//Verify if already purchased
			bool purchased = RRSocial.Instance.RR_InAppPurchase_IsProductPurchased (_purchasedItemId);
			if (purchased) {
				Debug.Log ("Purchase " + _purchasedItemId + " ALREADY PURCHASED");
				rrData.SetValue(_purchasedItemId, true );
				InAppPurchaseEvent();

			} else {
				//Add Callbacks
				RRSocial.Instance.RR_InAppPurchase_AddCallback_OnPurchaseFlowFinishedAction (SuccessOnPurchaseFlowFinishedAction, FailureOnPurchaseFlowFinishedAction);

				//Do purchase
				RRSocial.Instance.RR_InAppPurchase_Purchase (_purchasedItemId);
			}
		}

		public void OnPurchaseRestore() {
			//Add Callbacks
			RRSocial.Instance.RR_InAppPurchase_AddCallback_OnPurchasesRestoreFinishedAction(SuccessOnPurchasesRestoreFinishedAction, FailureOnPurchasesRestoreFinishedAction);
			//Purchase the restore
			RRSocial.Instance.RR_InAppPurchase_RestorePurchases();
		}

		/// <summary>
		/// Local flags are cleared first, which raises the event, and then the store's
		/// non-consumable records are deleted.
		/// </summary>
		public void OnDeleteEveryPurchase() {

			OnDeleteEveryPurchaseFromPlayerPrefs();
			OnDeleteEveryPurchaseFromStore();
		}

		public void OnDeleteEveryPurchaseFromStore() {
			//Delete from store
			RRSocial.Instance.RR_InAppPurchase_DeleteEveryNonConsumablePurchaseRecord();
		}

		public void OnDeleteEveryPurchaseFromPlayerPrefs() {
			//Delete from player prefs
			List<string> allIds = RRSocial.Instance.RR_InAppPurchase_GetAllProductIds();
			foreach (string _id in allIds) {
				if (printLog) {
					bool isSet = rrData.GetValue<bool>( _id);
					Debug.Log("Deleted from rrData :"+_id + " (it was brought " + isSet + ")");
				}

				rrData.SetValue(_id, false);
			}
			InAppPurchaseEvent();
		}

		/// <summary>
		/// Returns the store's answer. rrData is overwritten and the event raised only when the two
		/// values differ; for example, store true and local false sets local to true.
		/// </summary>
		public bool CheckPurchasedElementFromStore(string _purchasedItemId) {
		

			bool storeValue = RRSocial.Instance.RR_InAppPurchase_IsProductPurchased (_purchasedItemId);
			bool localValue = rrData.GetValue<bool>(_purchasedItemId);


			if (storeValue != localValue) {
				Debug.Log("CHECK PURCHASE (FIX ALIGNMENT): store " + storeValue + " local " + localValue);
				rrData.SetValue(_purchasedItemId, storeValue);
				InAppPurchaseEvent();
			}

			return storeValue;
		}


		//HANDLE
		//--------------------------------------
		private void SuccessOnBillingConnectFinishedAction () {
			if (printLog) Debug.Log("Connected billing stuff");

			if (initialCheckPurchase) 
				CheckEveryPurchase();
		}

		private void CheckEveryPurchase() {
			List<string> allIds = RRSocial.Instance.RR_InAppPurchase_GetAllProductIds();
			foreach (string _id in allIds) {
				CheckPurchasedElementFromStore(_id);
			}
		}

		private void FailureOnBillingConnectFinishedAction () {
			if (printLog) Debug.Log("Failed to connect billing stuff");
		}

		/// <summary>
		/// Each id returned by the restore gets its flag from the store's purchased state rather
		/// than a plain true. The event is raised once after the loop, even for an empty list.
		/// </summary>
		private void SuccessOnPurchasesRestoreFinishedAction (List<string> resultList) {
		
			foreach (string _id in resultList) {

				if (printLog) Debug.Log("RESTORE - from rrData " + rrData.GetValue<bool>(_id) + " from UM " );
				rrData.SetValue(_id, RRSocial.Instance.RR_InAppPurchase_IsProductPurchased(_id));
			}
			InAppPurchaseEvent();
		}

		private void FailureOnPurchasesRestoreFinishedAction (List<string> resultList) {
			if (printLog) Debug.Log("RESTORE - failed");
		}

		private void SuccessOnPurchaseFlowFinishedAction (string productId) {

			if (printLog) Debug.Log("Product " + productId + " purchase Successed");
		
			rrData.SetValue(productId, true);
			InAppPurchaseEvent();
		}

		/// <summary>
		/// A failed purchase re-aligns every product with the store.
		/// </summary>
		private void FailureOnPurchaseFlowFinishedAction (string productId) {
			if (printLog) Debug.Log("Product " + productId + " purchase Failed");

			CheckEveryPurchase();
		}
	}
}
