/*
 * Waits a given span of real time, ignoring Time.timeScale, and checks once per frame.
 */
using UnityEngine;
using System.Collections;

public static class CoroutineUtil {

	public static IEnumerator WaitForRealSeconds(float time)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time)
		{
			yield return null;
		}
	}

}
