using System;
using UnityEngine;

public class LifeCountdownHelper : MonoBehaviour
{
	public static LifeCountdownHelper instance;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Infinite lives for the given minutes; infinityLifeCountDown holds the end in DateTime ticks.
	/// With add the minutes extend a period still running, otherwise they count from now.
	/// </summary>
	public static void InfiniteLife(int minutes, bool add)
	{
		long now = DateTime.Now.Ticks;
		long from = add ? Math.Max(now, GameUIManager.UserData.infinityLifeCountDown) : now;
		GameUIManager.UserData.infinityLifeCountDown = from + TimeSpan.FromMinutes(minutes).Ticks;
	}
}
