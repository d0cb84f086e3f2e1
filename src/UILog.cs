/*
 * Forwards messages to Unity's log; isDebugMode is a shared flag, false until set.
 */
using UnityEngine;

public static class UILog
{
	public static bool isDebugMode = false;

	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}
}
