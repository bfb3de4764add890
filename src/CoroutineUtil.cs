using System.Collections;
using UnityEngine;

/// <summary>
/// Waits on real time, so it still ends while Time.timeScale is 0.
/// </summary>
public static class CoroutineUtil
{
	public static IEnumerator WaitForRealSeconds(float time)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time)
		{
			yield return null;
		}
	}
}
