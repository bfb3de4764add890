/*
 * Raises the saved best score to the highest current-player score across all RRSocial
 * leaderboards, casting each long score to int, and never lowers it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DraraTra
{
	public class RRLeaderboardHandler : MonoBehaviour {

		public virtual void BestScoreCoherence(RRData rrData ) {

			List<RR_Leaderboard> leaderboards = RRSocial.Instance.RR_GameService_GetLeaderboardList();
			foreach ( RR_Leaderboard item in leaderboards) {
				long bestOnline = RRSocial.Instance.RR_GameService_GetCurrentPlayerScore(item.Id);
				int bestOnlineToInt = (int)bestOnline;
				if (rrData.GetValue<int>( RRDataKeys.NAME_BEST_SCORE ) < bestOnlineToInt) {
					rrData.SetValue<int>( RRDataKeys.NAME_BEST_SCORE, bestOnlineToInt);
				}
			}
		}
	}
}
