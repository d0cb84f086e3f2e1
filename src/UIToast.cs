/*
 * Shows a warning by writing it to Unity's log as a warning.
 */
using UnityEngine;

public static class UIToast
{
	public static void ShowWaring(string message)
	{
		Debug.LogWarning(message);
	}
}
