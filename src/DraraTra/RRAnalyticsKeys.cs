/*
 * String keys for analytics hits: categories, actions and labels form the three parts of an event
 * hit, and screen names are sent as screen hits. AdsController and AnalyticsController read them.
 */
namespace DraraTra{
    public class RRAnalyticsKeys {
    
    	/// <summary>
    	/// Categories, the top level of an event hit; ads events use CATEGORY_ADS and game
    	/// statistics use CATEGORY_GAME_STATS.
    	/// </summary>
    	public static string CATEGORY_UI_ACTION = "ui_action";
        public static string CATEGORY_GAME_STATS = "game_stats";
        public static string CATEGORY_ADS = "ads";

        /// <summary>
        /// Actions, the second level; the score and achievement actions go with the game-stats
        /// category, and the three ads actions go with the ads category.
        /// </summary>
        public static string ACTION_SCORE = "score_intervals";
        public static string ACTION_ACHIEVEMENTS = "achievements_unlocked";
        public static string ACTION_MENU = "menu_buttons";
        public static string ACTION_PAUSE = "pause_buttons";
		public static string ACTION_INGAME = "ingame_buttons";
        public static string ACTION_RECAP_FIRST = "recap_first_buttons";
        public static string ACTION_RECAP_FINAL = "recap_final_buttons";
        public static string ACTION_VIDEO_ADS = "ads_video";
        public static string ACTION_BANNER_ADS = "ads_banner";
        public static string ACTION_INTERSTITIAL_ADS = "ads_interstitial";

        /// <summary>
        /// Button labels, grouped by the screen they belong to, matching the button action groups
        /// above.
        /// </summary>
        public static string LABEL_MENU_PLAY = "menu_play";
        public static string LABEL_MENU_SHOW_ACHIEVEMENTS = "menu_show_achievements";
        public static string LABEL_MENU_SHOW_LEADERBOARDS = "menu_show_leaderboards";
        public static string LABEL_MENU_RATE = "menu_rate";
        public static string LABEL_MENU_REMOVE_ADS = "menu_remove_ads";
        public static string LABEL_MENU_SOUND_ON = "menu_sound_on";
        public static string LABEL_MENU_SOUND_OFF = "menu_sound_off";
        public static string LABEL_MENU_IOS_RESTORE = "menu_ios_restore";

        public static string LABEL_PAUSE_PLAY = "pause_play";
        public static string LABEL_PAUSE_MENU = "pause_menu";
        public static string LABEL_PAUSE_SOUND_ON = "pause_sound_on";
        public static string LABEL_PAUSE_SOUND_OFF = "pause_sound_off";
        public static string LABEL_PAUSE_IOS_RESTORE = "pause_ios_restore";
		/// <summary>
		/// In-game pause button label, paired with ACTION_INGAME.
		/// </summary>
		public static string LABEL_INGAME_PAUSE = "ingame_pause";

        public static string LABEL_RECAP_FIRST_RESTART = "recap_first_restart";
        public static string LABEL_RECAP_FIRST_MENU = "recap__first_menu";
        public static string LABEL_RECAP_FIRST_CONTINUE = "recap_first_continue";

        public static string LABEL_RECAP_FINAL_PLAY = "recap_final_play";
        public static string LABEL_RECAP_FINAL_SHARE = "recap_final_share";
        public static string LABEL_RECAP_FINAL_MENU = "recap_final_menu";
        public static string LABEL_RECAP_FINAL_SHOW_ACHIEVEMENTS = "recap_final_show_achievements";
        public static string LABEL_RECAP_FINAL_SHOW_LEADERBOARDS = "recap_final_show_leaderboards";
        public static string LABEL_RECAP_FINAL_SOUND_ON = "recap_final_sound_on";
        public static string LABEL_RECAP_FINAL_SOUND_OFF = "recap_final_sound_off";
        public static string LABEL_RECAP_FINAL_REMOVE_ADS = "recap_final_remove_ads";
        public static string LABEL_RECAP_FINAL_IOS_RESTORE = "recap_final_ios_restore";

        /// <summary>
        /// The five video labels match CallCloseAds codes 0 to 4 in order: success, timeout, no
        /// internet, generic fail, skip. The banner open, interstitial open and interstitial fail
        /// labels come from the banner, left-application and load-failure callbacks.
        /// </summary>
        public static string LABEL_ADS_VIDEO_SUCCESS = "ads_video_success";
		public static string LABEL_ADS_VIDEO_FAIL_TIMEOUT = "ads_video_fail_timeout";
		public static string LABEL_ADS_VIDEO_FAIL_NO_INTERNET = "ads_video_fail_no_internet";
		public static string LABEL_ADS_VIDEO_FAIL_GENERIC = "ads_video_fail_generic";
        public static string LABEL_ADS_VIDEO_SKIP = "ads_video_skip";
        public static string LABEL_ADS_OPEN_BANNER = "ads_banner_open";
        public static string LABEL_ADS_OPEN_INTERSTITIAL = "ads_interstitial_open";
        public static string LABEL_ADS_FAIL_INTERSTITIAL = "ads_interstitial_fail";

        /// <summary>
        /// Screen names sent by AnalyticsController.OnGameStateChange, one for each state it
        /// tracks: menu, in game, pause and the two recaps.
        /// </summary>
        public static string SCREEN_MENU = "Menu";
        public static string SCREEN_INGAME = "InGame";
        public static string SCREEN_PAUSE = "Pause";
        public static string SCREEN_RECAP_FIRST = "Recap_First";
        public static string SCREEN_RECAP_FINAL = "Recap_Final";
    }
}
