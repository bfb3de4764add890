/*
 * Base component that builds achievement updates from saved data. Subclasses override
 * SingleAchievementLogic and SingleAchivementCoherence and call the protected helpers from them.
 * GetAchievementsUpdated walks RRSocial's achievement list, skips ids whose bool flag in rrData is
 * already true, and lets the override append entries to the shared output list.
 * VerifyAchievementsCoherence walks the same list without that filter, so the override can pull
 * online progress back into local data.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DraraTra
{
	public class RRAchievementHandler : MonoBehaviour {
	
		/// <summary>
		/// Returns an empty list, never null, when the service list or rrData is null, and it skips
		/// null entries.
		/// </summary>
		public List<RR_Achievement> GetAchievementsUpdated(RRData rrData) {

			List<RR_Achievement> allAchievements =  RRSocial.Instance.RR_GameService_GetAchievementList();
			List<RR_Achievement> achList = new List<RR_Achievement>();
		
			//IMPLEMENTATION OF ACHIEVEMENT CHECK
			if (allAchievements != null && rrData != null) {
				for (int i = 0; i < allAchievements.Count; i++) {
					if (allAchievements[i] != null) {
						if (!rrData.GetValue<bool>(allAchievements[i].Id)) 
							SingleAchievementLogic(rrData, allAchievements[i].Id, achList);
					}
				}
			}
			return achList;
		}

		protected virtual void SingleAchievementLogic(RRData rrData, string achievementId, List<RR_Achievement> achList) {
			Debug.LogAssertion("RRAchievementHandler.AchievementUnlockedLogic - MUST EXTEND RRAchievementHandler -> OVERRIDE AchievementUnlockedLogic -> ADD COMPONENT FROM INSPECTOR TO SOCIALCONTROLLER");
		}


	
		//VERIFY ACHIEVEMENT
		//------------------------------------------------------------------------------------------
		public void VerifyAchievementsCoherence(RRData rrData) {
			//Implementation of achievement coherence between loadad save and online one - to be set in any IZSocial instance
		
			List<RR_Achievement> allAchievements = RRSocial.Instance.RR_GameService_GetAchievementList();

			if (allAchievements != null && rrData != null) {
				for (int i = 0; i < allAchievements.Count; i++) {
					if (allAchievements[i] != null) {
						SingleAchivementCoherence(rrData, allAchievements[i].Id);
					}
				}
			}
		}

		protected virtual void SingleAchivementCoherence(RRData data, string achievementId ) {
			Debug.LogError(".SingleAchivementCoherence - MUST EXTEND RRAchievementHandler_UM -> OVERRIDE SingleAchivementCoherence");
		}

		protected void IncrementalAchievementLogic(RRData data, string achievementId, float valueToReach,  string variable, List<RR_Achievement> achievementList) {
			
			if (data != null) {
			
				int localValue = data.GetValue<int>(variable);
				// An int divided by a float target gives a floating-point result: 30 of 40 gives
				// 75, and 50 of 40 gives 125, which is clamped to 100.
				float localValueAsPercentage = ( localValue/ valueToReach)*100f;
				if (localValueAsPercentage >= 100f)
					localValueAsPercentage = 100f;

			
				RR_Achievement ach = new RR_Achievement();
				ach.Id = achievementId;
				ach.Percentage = localValueAsPercentage;
				ach.Incremental =  true;
				achievementList.Add(ach);
			}
		}
	
		protected void OneShotAchievementBoolLogic(RRData data, string achievementId, string variable, List<RR_Achievement> achievementList) {
		
			if (data != null) {
			
				// The entry is added only when the flag is true; a false value adds nothing.
				bool isFirst =data.GetValue<bool>(variable) ;
				if (isFirst) {
					RR_Achievement ach = new RR_Achievement();
					ach.Id = achievementId;
					ach.Unlocked = true;
					ach.Incremental = false;
					achievementList.Add(ach);
				}
			}
		}

		protected void OneShotAchievementFloatLogic(RRData data,  string achievementId, float valueToReach,  string variable, List<RR_Achievement> achievementList) {
		
			if (data != null) {
			
				// The value read as an int is compared with the float target, so reaching the
				// target exactly unlocks the achievement: 10 against 10 is added.
				if ( data.GetValue<int>(variable) >= valueToReach) {
					RR_Achievement ach = new RR_Achievement();
					ach.Id = achievementId;
					ach.Unlocked = true;
					ach.Incremental = false;
					achievementList.Add(ach);
				}
			}
		}



		protected void IncrementalAchievementCoherence(RRData data, string achievementId, float valueToReach, string variable) {
			//WARNING!!! ACCURACY PROBLEM -> (A BIT HIGGER LOSS)
		
			if (data != null) {

				//Local
				float localValue = data.GetValue<float>(variable);
				float localValuePercentage = (localValue /valueToReach) * 100f;
			
				//Online
				float onlineValueInPercentage = RRSocial.Instance.RR_GameService_GetAchievementProgress(achievementId);
			

				// Local data is only raised, never lowered: it must be under 100% and behind an
				// online value that is not 100. For example, target 200, local 50 (25%) and online
				// 40% store floor(0.4 × 200) = 80.
				if (localValuePercentage < 100 && localValuePercentage < onlineValueInPercentage) {
				
					if (onlineValueInPercentage != 100) {
						float returnVal = (Mathf.FloorToInt( onlineValueInPercentage/100f * valueToReach));
					
						data.SetValue(variable, returnVal);
					
					}
				}
			}
		}

	
	}
}
