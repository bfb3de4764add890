/*
 * Holds achievement ids for a caller: plain string ids in one list, and id-with-percentage pairs
 * in another. Both classes only store what their constructors receive and return it unchanged.
 */
using UnityEngine;

public class AchievementIncrementalWrapper
{
	private string achievementId;
	/// <summary>
	/// Stored exactly as passed, with no range check.
	/// </summary>
	private float percentage;

	public AchievementIncrementalWrapper (string _achievementId, float _percentage)
	{
		achievementId = _achievementId;
		percentage = _percentage;
	}

	public string AchievementId
	{
		get{
			return achievementId;

		}
	}

	public float Percentage
	{
		get{
			return percentage;
			
		}
	}
}

public class AchievementsContainer
{
	private System.Collections.Generic.List <string> achievements;
	private System.Collections.Generic.List <AchievementIncrementalWrapper> incrementalAchievements;

	
	public AchievementsContainer(System.Collections.Generic.List <string> _achievements, System.Collections.Generic.List <AchievementIncrementalWrapper> _incrementalAchievements)
	{
		achievements = _achievements;
		incrementalAchievements = _incrementalAchievements;
	}
	
	/// <summary>
	/// Returns the list reference the constructor received, so changes made by the caller show up
	/// here too, and a null list comes back as null.
	/// </summary>
	public System.Collections.Generic.List <string> GetAchievementList ()
	{
		return achievements;
	}
	
	public System.Collections.Generic.List <AchievementIncrementalWrapper> GetIncrementalAchievementList ()
	{
		return incrementalAchievements;
	}
}
