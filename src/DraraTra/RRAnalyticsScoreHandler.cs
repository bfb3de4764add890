/*
 * Base score formatter for the analytics score event: unless a subclass overrides it, each call
 * logs an assertion and returns a fixed placeholder label.
 */
using UnityEngine;

namespace DraraTra{
	public class RRAnalyticsScoreHandler : MonoBehaviour{
		//======================================================================================
		// BASE
		//======================================================================================
		public virtual string GetEventScoreAnalyticsString(int value){
			Debug.LogAssertion("RRAnalyticsScoreHandler.GetEventScoreAnalyticsString - MUST EXTEND RRAnalyticsScoreHandler -> OVERRIDE GetEventScoreAnalyticsString -> ADD COMPONENT FROM INSPECTOR TO ANALYTICSCONTROLLER");
			return "default_result_score";
		}
	}
}
