using UnityEngine;

namespace DraraTra
{
	public class RRDataKeys : MonoBehaviour
	{
		//BASE KEYS (sempre usati)
		public static string NAME_USER_ID = "userId"; 
		public static string NAME_FIRST_LOGIN_TRIED = "first_login_tried"; 
		public static string NAME_LOGGED_BEFORE_THIS_SESSION = "logged_before_this_session"; 
		public static string NAME_GAME_TIME = "gameTime";
		public static string NAME_TOTAL_GAME_TIME = "totalGameTime";
		public static string NAME_SESSION_TIME = "sessionTime";
		public static string NAME_SESSION_TOTAL_TIME = "sessionTotalTime";
		public static string NAME_CONSECUTIVE_PLAYS = "consecutivePlays";
		public static string NAME_TOTAL_PLAYS = "totalPlays"; 
		public static string NAME_BEST_SCORE = "bestScore"; 
		public static string NAME_ACTUAL_SCORE = "actualScore"; 
		public static string NAME_RANK_SCORE = "rankScore"; 
		public static string NAME_TOTAL_CUMULATIVE_SCORE = "totalCumulativeScore"; 
		public static string NAME_MUSIC_ENABLED = "musicEnabled"; 
		public static string NAME_SOUND_ENABLED = "soundEnabled"; 

		public static string NAME_REWARDED_VIDEO_RESULT = "rewardedVideoResult";

		//constant keys
		//Complete with all needed IAP keys (which have to have the same id in Store and in Ads
		public static string IN_APP_PURCHASE_REMOVE_ADS = "remove_ads_00";
	}
}
