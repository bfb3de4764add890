/*
 * Defines the example game's parts for the DraraTra base classes: a string-keyed store of game
 * values, a handler that keeps that store in a text file, time-based scoring gameplay, achievement
 * and analytics rules, and a button binder. ExampleData holds every value in one dictionary.
 * Setters store typed values, while values loaded from the file arrive as strings and are
 * converted on each read. ExampleSaveDataHandler creates the data with defaults and round-trips it
 * through toSerialized and InitData. ExampleGameplay writes game time and score into that same
 * data each frame while the UI is in play.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using DraraTra;
using UnityEngine;

namespace DraraTraExample
{
	/// <summary>
	/// The game's data: every value under its key, saved as one "key TAB value" line each.
	/// </summary>
	public class ExampleData : RRData
	{
		/// <summary>
		/// Achievement ids double as data keys: AddAchievements stores a false flag under each, and
		/// ExampleAchievementHandler compares incoming ids against them.
		/// </summary>
		public static string ACHIEVEMENT_SCORE_10 = "score_10";
		public static string ACHIEVEMENT_PLAYS_5 = "plays_5";

		/// <summary>
		/// Holds bools, ints, floats and strings as they were set, or strings after InitData; Read
		/// converts either form to the type asked for.
		/// </summary>
		private Dictionary<string, object> values = new Dictionary<string, object>();

		protected override void AddAchievements()
		{
			values[ACHIEVEMENT_SCORE_10] = false;
			values[ACHIEVEMENT_PLAYS_5] = false;
		}

		protected override void AddPurchases()
		{
			values[RRDataKeys.IN_APP_PURCHASE_REMOVE_ADS] = false;
		}

		/// <summary>
		/// Writes each parsed value as a string over the current entries, so keys missing from the
		/// text keep the values they already had. A line without exactly one tab, such as the empty
		/// line after the final newline, is skipped.
		/// </summary>
		public override void InitData(object _obj)
		{
			foreach (string line in ((string)_obj).Split('\n'))
			{
				string[] pair = line.Split('\t');
				if (pair.Length == 2)
					values[pair[0]] = pair[1];
			}
		}

		public override string GetDataName() { return "ExampleData"; }

		public override void CreateDefaultData()
		{
			// Clearing first drops keys left from an earlier load when the data goes back to
			// defaults.
			values.Clear();
			values[RRDataKeys.NAME_USER_ID] = "";
			values[RRDataKeys.NAME_MUSIC_ENABLED] = true;
			values[RRDataKeys.NAME_SOUND_ENABLED] = true;
			AddAchievements();
			AddPurchases();
			// Session and single-game values have their own methods because LoadData and
			// ResetGameplay reset just those groups.
			CreateDefaultDataApplicationSession();
			CreateDefaultDataSingleGameplay();
		}

		public override void CreateDefaultDataApplicationSession()
		{
			values[RRDataKeys.NAME_CONSECUTIVE_PLAYS] = 0;
			values[RRDataKeys.NAME_SESSION_TIME] = 0f;
		}

		public override void CreateDefaultDataSingleGameplay()
		{
			values[RRDataKeys.NAME_ACTUAL_SCORE] = 0;
			values[RRDataKeys.NAME_GAME_TIME] = 0f;
		}

		/// <summary>
		/// Returns the default when the key is missing or its text will not parse. Otherwise
		/// Convert.ChangeType with the invariant culture turns a loaded string such as "12.5" into
		/// a float, and a value already stored as a float passes through.
		/// </summary>
		private T Read<T>(string _keyName, T _default)
		{
			object value;
			if (!values.TryGetValue(_keyName, out value))
				return _default;
			try
			{
				return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				return _default;
			}
		}

		protected override bool GetBoolValue(string _keyName) { return Read(_keyName, false); }
		protected override void SetBoolValue(string _keyName, bool _value) { values[_keyName] = _value; }
		protected override int GetIntValue(string _keyName) { return Read(_keyName, 0); }
		protected override void SetIntValue(string _keyName, int _value) { values[_keyName] = _value; }
		protected override float GetFloatValue(string _keyName) { return Read(_keyName, 0f); }
		protected override void SetFloatValue(string _keyName, float _value) { values[_keyName] = _value; }
		protected override string GetStringValue(string _keyName) { return Read(_keyName, ""); }
		protected override void SetStringValue(string _keyName, string _value) { values[_keyName] = _value; }

		/// <summary>
		/// One line per entry with invariant-culture text, so 12.5 is saved as "12.5" on any device
		/// locale, matching the invariant parse in Read.
		/// </summary>
		public override object toSerialized()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in values)
				text.Append(pair.Key).Append('\t').Append(Convert.ToString(pair.Value, CultureInfo.InvariantCulture)).Append('\n');
			return text.ToString();
		}
	}

	/// <summary>
	/// Keeps the game's data in the file that saveFile names.
	/// </summary>
	public class ExampleSaveDataHandler : RRSaveDataHandler
	{
		public string saveFile;

		public override void CreateRRSaveData()
		{
			rrData = new ExampleData();
			rrData.CreateDefaultData();
		}

		public override void SaveData()
		{
			File.WriteAllText(saveFile, (string)rrData.toSerialized());
		}

		public override void LoadData()
		{
			// Without a file, the data keeps what it already holds, such as the defaults set in
			// CreateRRSaveData.
			if (File.Exists(saveFile))
			{
				rrData.InitData(File.ReadAllText(saveFile));
				// The loaded session and single-game values are reset, so a saved score or game
				// time does not carry into a new launch.
				rrData.CreateDefaultDataApplicationSession();
				rrData.CreateDefaultDataSingleGameplay();
			}
		}
	}

	/// <summary>
	/// The game: the score grows with game time while the game is in play. After the first death the
	/// player may continue once.
	/// </summary>
	public class ExampleGameplay : RRGameplay
	{
		public float pointsPerSecond = 10f;
		private float playTime;
		/// <summary>
		/// Set once the player continues after a rewarded video and cleared by ResetGameplay, so
		/// each game allows one continue.
		/// </summary>
		private bool continued;

		void Update()
		{
			UIController uiController = IZSingleton<UIController>.Instance;
			// Nothing runs before the data arrives or outside the play state, so the score stays
			// frozen in menus and pauses.
			if (rrData == null || uiController.uiGameState != GameState.Play)
				return;
			playTime += Time.deltaTime;
			rrData.SetValue(RRDataKeys.NAME_GAME_TIME, playTime);
			// The score is whole points of play time: 2.35 s at 10 points per second gives
			// (int)23.5 = 23.
			int score = (int)(playTime * pointsPerSecond);
			// The UI is notified only when the whole-number score changes, not on every frame.
			if (score != rrData.GetValue<int>(RRDataKeys.NAME_ACTUAL_SCORE))
			{
				rrData.SetValue(RRDataKeys.NAME_ACTUAL_SCORE, score);
				uiController.OnActualScoreUpdate();
			}
		}

		public override void ResetGameplay(int _resetLevel = 0)
		{
			playTime = 0f;
			continued = false;
			// Also clears the stored score and game time, then refreshes the score text so a new
			// game shows 0.
			rrData.CreateDefaultDataSingleGameplay();
			IZSingleton<UIController>.Instance.OnActualScoreUpdate();
		}

		public override void InitVariablesAndOtherStuff()
		{
		}

		public override void UpdateVariablesAndDataAtGameStart()
		{
			rrData.SetValue(RRDataKeys.NAME_TOTAL_PLAYS, rrData.GetValue<int>(RRDataKeys.NAME_TOTAL_PLAYS) + 1);
			rrData.SetValue(RRDataKeys.NAME_CONSECUTIVE_PLAYS, rrData.GetValue<int>(RRDataKeys.NAME_CONSECUTIVE_PLAYS) + 1);
		}

		public override void UpdateVariablesAndDataAtGameEnd()
		{
			rrData.SetValue(RRDataKeys.NAME_TOTAL_GAME_TIME, rrData.GetValue<float>(RRDataKeys.NAME_TOTAL_GAME_TIME) + playTime);
		}

		public override void SetRewardedVideoResult(RRAdsShowResult _adsResult)
		{
			rrData.SetValue(RRDataKeys.NAME_REWARDED_VIDEO_RESULT, _adsResult.ToString());
		}

		public override bool IsFirstDeath() { return !continued; }

		public override void FirstDeathHandle()
		{
			Debug.Log("ExampleGameplay - the player died with " + rrData.GetValue<int>(RRDataKeys.NAME_ACTUAL_SCORE) + " points");
		}

		public override void DefinitiveDeathHandle()
		{
			Debug.Log("ExampleGameplay - game over with " + rrData.GetValue<int>(RRDataKeys.NAME_ACTUAL_SCORE) + " points");
		}

		public override void SetHowToContinueGameplayAfterAds()
		{
			continued = true;
		}
	}

	/// <summary>
	/// score_10 unlocks at a best score of 10; plays_5 grows with the plays up to 5.
	/// </summary>
	public class ExampleAchievementHandler : RRAchievementHandler
	{
		protected override void SingleAchievementLogic(RRData rrData, string achievementId, List<RR_Achievement> achList)
		{
			// score_10 is checked against the best score with a target of 10, and plays_5 against
			// total plays with a target of 5. Other ids are ignored.
			if (achievementId == ExampleData.ACHIEVEMENT_SCORE_10)
				OneShotAchievementFloatLogic(rrData, achievementId, 10f, RRDataKeys.NAME_BEST_SCORE, achList);
			else if (achievementId == ExampleData.ACHIEVEMENT_PLAYS_5)
				IncrementalAchievementLogic(rrData, achievementId, 5f, RRDataKeys.NAME_TOTAL_PLAYS, achList);
		}

		protected override void SingleAchivementCoherence(RRData data, string achievementId)
		{
			if (achievementId == ExampleData.ACHIEVEMENT_PLAYS_5)
				IncrementalAchievementCoherence(data, achievementId, 5f, RRDataKeys.NAME_TOTAL_PLAYS);
		}
	}

	/// <summary>
	/// Sends the score in bands of ten, e.g. 27 as score_20_29.
	/// </summary>
	public class ExampleAnalyticsScoreHandler : RRAnalyticsScoreHandler
	{
		public override string GetEventScoreAnalyticsString(int value)
		{
			// Integer division drops the units: 27 / 10 * 10 = 20 gives "score_20_29", and 5 gives
			// "score_0_9".
			int band = value / 10 * 10;
			return "score_" + band + "_" + (band + 9);
		}
	}

	/// <summary>
	/// Hands a button's bool to RRUIHandler.OnButtonCheckpointProposal, as the button's inspector does in
	/// the editor.
	/// </summary>
	public class CheckpointButton : MonoBehaviour
	{
		public RRUIHandler rrUIHandler;
		public bool result;

		public void OnClick()
		{
			// Both fields are set when ExampleScenes builds the button.
			rrUIHandler.OnButtonCheckpointProposal(result);
		}
	}
}
