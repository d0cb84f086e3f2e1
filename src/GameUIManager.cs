using System;
using UnityEngine;

public class GameUIManager : MonoBehaviour
{
	public static GameUIManager instance;
	public UIAnimation menuTop;

	public static UserData UserData;
	public static Track curTrack;
	public static Stage curStage;
	public static int installVersion;
	public static int lastHoursAgo;

	public static TimeSpan timeSpanFromFirstOpen
	{
		get { return DateTime.Now - new DateTime(UserData.firstTimeOpen); }
	}

	void Awake()
	{
		instance = this;
		// These scripts hold no save system, so a new player's data is made when none is loaded.
		if (UserData == null)
			UserData = new UserData();
	}
}
