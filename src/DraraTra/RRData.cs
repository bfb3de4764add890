/*
 * Declares the abstract contract for a game's stored data, plus plain data types for players,
 * scores, leaderboards and achievements. Subclasses implement typed key-value getters and setters,
 * three default-data creation methods, initialization from an object and serialization. The
 * generic GetValue and SetValue pick the typed method matching T, so callers work through one pair
 * of methods.
 */
using System;
using UnityEngine;

namespace DraraTra
{ 
	// #####################################################################################################################
	public abstract class RRData
	{
		protected abstract void AddAchievements();
		protected abstract void AddPurchases();
		
		
		public abstract void InitData(object _obj);
		public abstract string GetDataName();

        public abstract void CreateDefaultData();
		public abstract void CreateDefaultDataApplicationSession();
		public abstract void CreateDefaultDataSingleGameplay();
		
		
		// set datas methods
		protected abstract bool 	GetBoolValue(string _keyName);
		/// <summary>
		/// This and the other typed accessors are protected, so code outside subclasses cannot call
		/// them and goes through GetValue and SetValue.
		/// </summary>
		protected abstract void 	SetBoolValue(string _keyName, bool _value);
		protected abstract int 		GetIntValue(string _keyName);
		protected abstract void 	SetIntValue(string _keyName, int _value);
		protected abstract float 	GetFloatValue(string _keyName);
		protected abstract void 	SetFloatValue(string _keyName, float _value);
        protected abstract string   GetStringValue(string _keyName);
        protected abstract void     SetStringValue(string _keyName, string _value);


        // serialization methods
		public abstract object toSerialized();
		

		// -----------------------------------------------------------------------------------------------------------------
		// Lets to get or set value
		
		public T GetValue<T>(string _keyName)
		{
			     // Dispatches on T: int, float, bool and string call the matching typed getter,
			     // and Convert.ChangeType turns the result into T. Any other T returns default(T)
			     // without reading the key, so GetValue<long> gives 0.
			     if (typeof(T)==typeof(int)) 		return (T) Convert.ChangeType( GetIntValue(_keyName)	, typeof(T) );
			else if (typeof(T)==typeof(float)) 		return (T) Convert.ChangeType( GetFloatValue(_keyName)	, typeof(T) );
			else if (typeof(T)==typeof(bool)) 		return (T) Convert.ChangeType( GetBoolValue(_keyName)	, typeof(T) );
			else if (typeof(T)==typeof(string)) 	return (T) Convert.ChangeType( GetStringValue(_keyName)	, typeof(T) );
			// else ERROR
			return default(T);
		}
		
		public void SetValue<T>(string _keyName, T _value)
		{
			     // Writing uses the same dispatch, converting the value to the exact type first;
			     // for any other T nothing is stored.
			     if (typeof(T)==typeof(int)) 		SetIntValue(_keyName	, (int) Convert.ChangeType(_value, typeof(int)) );
			else if (typeof(T)==typeof(float)) 		SetFloatValue(_keyName	, (float) Convert.ChangeType(_value, typeof(float)) );
			else if (typeof(T)==typeof(bool)) 		SetBoolValue(_keyName	, (bool) Convert.ChangeType(_value, typeof(bool)) );
			else if (typeof(T)==typeof(string)) 	SetStringValue(_keyName	, (string) Convert.ChangeType(_value, typeof(string)) );
			// else ERROR
		}
	}


	// #####################################################################################################################
	// LIB TYPES

	public class RR_Player
	{
		public string Name;
		public string Id;
	}

	public class RR_Score
	{
		string playerId;
		string playerName;
		public string LeaderboardId;
		
		public bool IsValid;
		public int Rank;
		public long LongScore;
		public float CurrencyScore;
		public TimeSpan TimeScore;
	}

	public class RR_Leaderboard
	{
		public string Id;
	}

	public class RR_Achievement
	{
		public string Id;
		public float Percentage;
		public int Steps;
		/// <summary>
		/// Incremental and Unlocked start false, while Percentage and Steps start at zero, as
		/// numeric fields do.
		/// </summary>
		public bool Incremental = false;
		public bool Unlocked = false;
	}
}
