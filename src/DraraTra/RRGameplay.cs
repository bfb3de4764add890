using UnityEngine;

namespace DraraTra
{
	public abstract class RRGameplayStep 
	{
		public string stepName;
		public float startingStep;
	}

	/*
	 * This class is damn important!!! Ensure that it does not miss any useful public method!!!
	 */
	public abstract class RRGameplay:MonoBehaviour
	{	
		protected RRData rrData;
		
		/// <summary>
		/// The base IncrementTotalScoreData checks for null, but SetActualAsBestScore and
		/// IsNewBestScoreReached do not, so InitData must run before they are called.
		/// </summary>
		public virtual void InitData (RRData _rrData)
		{	
			rrData = _rrData;
		}

		//INIT METHODS
		public abstract void ResetGameplay(int _resetLevel = 0); 			//NEW! For the new experimental Level Reset!!!
		public void IncrementTotalScoreData()
		{
			if(rrData != null)
			{
				int totalCumulativeScore = rrData.GetValue<int>(RRDataKeys.NAME_TOTAL_CUMULATIVE_SCORE);
				// Each call adds the current score once, so calling it twice for one game counts
				// that score twice. The sum has no overflow check.
				totalCumulativeScore = totalCumulativeScore + rrData.GetValue<int>(RRDataKeys.NAME_ACTUAL_SCORE);
				rrData.SetValue( RRDataKeys.NAME_TOTAL_CUMULATIVE_SCORE, totalCumulativeScore);
			}
			else{
				Debug.Log ("WARNING - Player.IncrementTotalScore - GAMEDATA NULL");
			}
		}

		public abstract void InitVariablesAndOtherStuff(); //Method called bythe RRGameStepController
		public abstract void UpdateVariablesAndDataAtGameStart(); //Method called bythe RRGameStepController
		public abstract void UpdateVariablesAndDataAtGameEnd(); //Method called bythe RRGameStepController
		public abstract void SetRewardedVideoResult(RRAdsShowResult _adsResult); //Method called bythe RRGameStepController

		public abstract bool IsFirstDeath(); //Method called bythe RRGameStepController
		public abstract void FirstDeathHandle(); //Method called bythe RRGameStepController, does not return anything
		public abstract void DefinitiveDeathHandle(); //Method called bythe RRGameStepController, does not return anything
		public abstract void SetHowToContinueGameplayAfterAds(); //Method called bythe RRGameStepController

		public void SetActualAsBestScore() //Method called bythe RRGameStepController
		{
			// This overwrites the best score without comparing, so callers are expected to check
			// IsNewBestScoreReached first.
			rrData.SetValue( RRDataKeys.NAME_BEST_SCORE, rrData.GetValue<int>(RRDataKeys.NAME_ACTUAL_SCORE));
		}

		public bool IsNewBestScoreReached() //Method called bythe RRGameStepController
		{
			// The comparison is strict: equalling the best score does not count as a new record.
			if(rrData.GetValue<int>(RRDataKeys.NAME_ACTUAL_SCORE) > rrData.GetValue<int>(RRDataKeys.NAME_BEST_SCORE))	
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
