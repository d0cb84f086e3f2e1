/*
 * Sends gameplay, ad, purchase, content-download and error events to Unity Analytics and to
 * FirebaseHelper. Most methods build a parameter dictionary from their arguments and from static
 * GameUIManager state (curStage, curTrack, UserData, installVersion). They then pass it to
 * LogEvent, which trims the event name and forwards the same name and dictionary to both services.
 * The static instance field, set in Awake, works as an on switch: while it is null, LogEvent and
 * most of the builders return without sending. A few methods call FirebaseHelper.LogEvent
 * directly, so those events reach Firebase only and skip LogEvent's checks and name trimming.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
using System.Linq;
using System;

public class AnalyticsHelper : MonoBehaviour {
	/// <summary>
	/// Set in Awake. While it is null, LogEvent and most static methods here return without sending
	/// anything.
	/// </summary>
	public static AnalyticsHelper instance;

	void Awake()
	{
		// Once this component is destroyed, Unity's overloaded null comparison makes instance
		// compare equal to null, which switches logging off.
		instance = this;
	}

	#region unity analytics

	/// <summary>
	/// Does nothing while no stage is selected; reads curTrack directly, so it must be set with the
	/// stage.
	/// </summary>
	static public void LogTrack(string _event, int _rank = 0, int _process = 0, int _perfect = 0)
	{
		if (instance == null || GameUIManager.curStage == null || UILog.isDebugMode)
			return;
		var eventData = new Dictionary<string, object>()
		{
			{ "event", _event },
			{ "rank", _rank },
			{ "process", _process },
			{ "perfect", _perfect },
			{ "totalPlay", GameUIManager.curStage.totalPlay},
			{ "totalPlayPass", GameUIManager.curStage.totalPlayPass},
			{ "totalPlayEnd", GameUIManager.curStage.totalPlayEnd },
            { "totalTime", GameUIManager.curStage.totalTime },
			{ "index", GameUIManager.curStage.index},
			{ "testingAB", GameUIManager.UserData.ABtesting},
			{ "installVersion", GameUIManager.installVersion}
		};
		// The event name is the current track's id, and _event travels as the "event" parameter,
		// so each track gets its own event stream.
		LogEvent(GameUIManager.curTrack.id, eventData);
	}

	static public void FirstUnlock(int stars)
	{
		if (instance == null)
			return;
		// The cast truncates toward zero, so 90.8 minutes since first open is sent as 90.
		long finishIn = (long)GameUIManager.timeSpanFromFirstOpen.TotalMinutes;
		var eventData = new Dictionary<string, object>()
		{
			{ "id", GameUIManager.curTrack.id },
			{ "index", GameUIManager.curTrack.index },
			{ "finishIn", finishIn},
			{ "trackRank", stars},
			{ "totalPlayPass", GameUIManager.curStage.totalPlayPass},
			{ "totalPlayEnd", GameUIManager.curStage.totalPlayEnd},
			{ "testingAB", GameUIManager.UserData.ABtesting},
		};
		LogEvent("FirstUnlock", eventData);
	}

	static public void MostHardTrack(int count = 0)
	{
		if (instance == null || GameUIManager.curStage == null || GameUIManager.curTrack == null)
			return;
		var eventData = new Dictionary<string, object>()
		{
			{ "id", GameUIManager.curTrack.id},
			{ "totalPlay", GameUIManager.curStage.totalPlay},
			{ "totalPlayPass", GameUIManager.curStage.totalPlayPass},
			{ "totalPlayEnd", GameUIManager.curStage.totalPlayEnd}
		};
		// A count of 3 sends "MostHardTrack_3"; a count of zero or below sends the plain name.
		if (count > 0)
			LogEvent("MostHardTrack_" + count, eventData);
		else
			LogEvent("MostHardTrack", eventData);
	}

	static public void MostPopulatedTrack()
	{
		if (instance == null || GameUIManager.curTrack == null || GameUIManager.curStage == null)
			return;
		// Only stages with a rank of 2 or more are reported; lower ranks send nothing.
		if (GameUIManager.curStage.rank >= 2)
		{
			var eventData = new Dictionary<string, object>()
			{
				{ "id", GameUIManager.curTrack.id},
				{ "totalPlay", GameUIManager.curStage.totalPlay}
			};
			LogEvent("MostPopulatedTrack", eventData);
		}
	}

	static public void LoadContentError(string message)
	{
		if (instance == null)
			return;
		// Nothing is sent unless a track is selected and both its audio and MIDI URLs are
		// non-empty.
		if (GameUIManager.curTrack != null && !string.IsNullOrEmpty(GameUIManager.curTrack.urlAudio) 
			&& !string.IsNullOrEmpty(GameUIManager.curTrack.urlMidi))
		{
			string urlAudio = GameUIManager.curTrack.urlAudio;
			// Keeps the first and last thirds of the URL and puts "..." in place of the middle
			// third. A 30-character URL keeps characters 0-9 and 20-29; at 31 characters length is
			// still 10, so the tail keeps 11. Under 3 characters length is 0, so the whole URL
			// follows "...".
			int length = urlAudio.Length / 3;
			string tinyUrlAudio = urlAudio.Substring(0, length) + "..." + urlAudio.Substring(length * 2);

			string urlMidi = GameUIManager.curTrack.urlMidi;
			length = urlMidi.Length / 3;
			string tinyUrlMidi = urlMidi.Substring(0, length) + "..." + urlMidi.Substring(length * 2);
			var eventData = new Dictionary<string, object>()
			{
				{ "message", message},
				{ "trackId", GameUIManager.curTrack.id},
				{ "urlAudio", tinyUrlAudio},
				{ "urlMidi", tinyUrlMidi},
			};
			LogEvent("LoadContentError", eventData);
		}
	}

	static public void LoadContentDone(string message)
	{
		if (instance == null)
			return;
		if (GameUIManager.curTrack != null && !string.IsNullOrEmpty(GameUIManager.curTrack.urlAudio) 
			&& !string.IsNullOrEmpty(GameUIManager.curTrack.urlMidi))
		{
			string urlAudio = GameUIManager.curTrack.urlAudio;
			// The URLs are shortened with the same first-third/last-third rule as in
			// LoadContentError.
			int length = urlAudio.Length / 3;
			string tinyUrlAudio = urlAudio.Substring(0, length) + "..." + urlAudio.Substring(length * 2);

			string urlMidi = GameUIManager.curTrack.urlMidi;
			length = urlMidi.Length / 3;
			string tinyUrlMidi = urlMidi.Substring(0, length) + "..." + urlMidi.Substring(length * 2);
			var eventData = new Dictionary<string, object>()
			{
				{ "message", message},
				{ "trackId", GameUIManager.curTrack.id},
				{ "urlAudio", tinyUrlAudio},
				{ "urlMidi", tinyUrlMidi},
			};
			LogEvent("LoadContentDone", eventData);
		}
	}

	/// <summary>
	/// Each ShowAd_ wrapper fixes the event name and forwards the action to ShowAd, which applies
	/// the instance and UserData checks.
	/// </summary>
	public void ShowAd_ToGetLifes(string _action)
	{
		ShowAd("ShowAd_ToGetLifes", _action);
	}

	public void ShowAd_ToReborn(string _action)
	{
		ShowAd("ShowAd_ToReborn", _action);
	}

	public void ShowAd_ToUnlock(string _action)
	{
		ShowAd("ShowAd_ToUnlock", _action);
	}

	public void ShowAd_ToUnlockChar(string _action)
	{
		ShowAd("ShowAd_ToUnlockChar", _action);
	}

	public void ShowAd_GameOver(string _action)
	{
		ShowAd("ShowAd_GameOver", _action);
	}

	static public void ShowAdRewarded_Success(string placementName)
	{
		// ShowAd records the generic rewarded event through LogEvent. The Firebase events below
		// carry the remaining lives and the number of stages whose unlock flag is 1.
		ShowAd("ShowAd_Rewarded", placementName);
		if (instance == null || GameUIManager.UserData == null)
			return;
		var eventData = new Dictionary<string, object>()
		{
			{ "action", placementName },
			{ "lives", GameUIManager.UserData.currentLife },
			{ "stageUnlocked", GameUIManager.UserData.stages.Where(x => x.unlock == 1).Count() }
        };
		// The same payload goes out twice, under a shared name and under one suffixed with the
		// placement, so placement "X" also gives "VideoAds_Show_X".
		FirebaseHelper.LogEvent("VideoAds_Show", eventData);
		FirebaseHelper.LogEvent("VideoAds_Show_" + placementName, eventData);
	}

	static public void ShowAdInterstitial_Success(string placementName)
	{
		ShowAd("ShowAd_Interstitial", placementName);
        var eventData = new Dictionary<string, object>()
        {
            { "action", placementName },
        };
        // This Firebase event is sent even when ShowAd returned early for a missing instance or
        // UserData.
        FirebaseHelper.LogEvent("FullAds_Show", eventData);
    }

	static public void ShowAdBanner_Success(string placementName)
	{
		ShowAd("ShowAd_Banner", placementName);
        var eventData = new Dictionary<string, object>()
        {
            { "action", placementName },
        };
        FirebaseHelper.LogEvent("BannerAds_Show", eventData);
    }

	static public void ShowAd(string eventName, string _action)
	{
		if (instance == null || GameUIManager.UserData == null)
			return;
		var eventData = new Dictionary<string, object>()
		{
			{ "testingAB", GameUIManager.UserData.ABtesting },
			{ "stage", GameUIManager.curTrack != null ? GameUIManager.curTrack.name : "Main" },
			{ "internet", Application.internetReachability.ToString()},
			{ "action", _action},
		};
		LogEvent(eventName, eventData);
	}

	public static void Interstitial_Click(string placementName)
	{
		// This goes to Firebase only and has no instance check.
		var eventData = new Dictionary<string, object>()
		{
			{ "event", placementName },
		};
		FirebaseHelper.LogEvent("Interstitial_Click", eventData);
    }

	public static void Rewarded_Click(string placementName)
	{
		var eventData = new Dictionary<string, object>()
		{
			{ "event", placementName }
		};
		FirebaseHelper.LogEvent("Rewarded_Click", eventData);
	}

    public void ButtonClick(string name)
	{
		// The name argument becomes the event name itself, and the action is always "Click".
		// Nothing is sent while no track is selected.
		if (instance == null || GameUIManager.curTrack == null)
			return;
		var eventData = new Dictionary<string, object>()
		{
			{ "trackIndex", GameUIManager.curTrack.index},
			{ "trackId", GameUIManager.curTrack.id},
			{ "action", "Click"},
		};
		LogEvent (name, eventData);
	}

	static public void Rate(string _event)
	{
		if (instance == null)
			return;
		LogEvent ("Rate", new Dictionary<string, object>(){ { "event", _event }});
	}

	static public void CharacterSelect(string _id, string _unlockType)
	{
		if (instance == null)
			return;
		var eventData = new Dictionary<string, object>()
		{
			{ "id", _id},
			{ "unlockType", _unlockType}
		};
		LogEvent ("CharacterSelect", eventData);
        // This is a Firebase-only event named after the unlock type, sent with no parameters and
        // without LogEvent's length trimming.
        FirebaseHelper.LogEvent("CharacterSelect_" + _unlockType, null);
	}

	static public void LogException(string message, Exception ex)
	{
		// The caller's message is capped at 99 characters. When an exception is given, its Message
		// replaces that text without a cap, and its Source is added. The instance check happens
		// later, in LogEvent.
		if (!string.IsNullOrEmpty(message) && message.Length > 99)
			message = message.Substring(0, 99);
		var exParams = new Dictionary<string, object>()
		{
			{ "message", message }
		};
		if (ex != null)
		{
			exParams.Add("source", ex.Source);
			exParams["message"] = ex.Message;
		}
		LogEvent ("Exception", exParams);
	}

	static public void MapClick(string _id)
	{
		if (instance == null)
			return;
		var eventData = new Dictionary<string, object>()
		{
			{ "id", _id},
		};
		LogEvent ("MapSelect", eventData);
	}

	static public void LevelProcess(string actionName)
    {
        if (instance == null || GameUIManager.UserData == null || GameUIManager.UserData.stages == null || GameUIManager.UserData.tracks == null || UILog.isDebugMode)
            return;
		// These are totals over all stages. With ranks 3, 2 and 0, totalStars is 5 and totalStage
		// is 3, and stageUnlocked counts only stages whose unlock flag is 1.
		int stageUnlock = GameUIManager.UserData.stages.Where(x => x.unlock == 1).Count();
		int totalStars = GameUIManager.UserData.stages.Sum(x => x.rank);
		int totalStage = GameUIManager.UserData.stages.Count();
        var eventData = new Dictionary<string, object>()
		{
			{ "trackIndex", GameUIManager.curStage.index},
			{ "trackRank", GameUIManager.curStage.rank},
			{ "stageUnlocked", stageUnlock },
			{ "totalStars", totalStars},
			{ "totalStage", totalStage},
            { "testingAB", GameUIManager.UserData.ABtesting},
			{ "installVersion", GameUIManager.installVersion}
        };
		LogEvent (actionName, eventData);
	}

	static public void IAP(string productId, string _action)
	{
		if (instance == null)
			return;
		if (GameUIManager.UserData != null)
		{
			var eventData = new Dictionary<string, object>()
			{
				{ "productId", productId},
				{ "screenId", UIManager.screenMainName + "-" + UIManager.screenPopupName},
				{ "testingAB", GameUIManager.UserData.ABtesting},
				{ "action", _action},
			};
			LogEvent ("IAP", eventData);
		}
	}

	static public void LogUser(string _action)
	{
		if (instance == null)
			return;
        if (GameUIManager.UserData != null && GameHelper.instance != null)
        {
            var eventData = new Dictionary<string, object>()
            {
                { "action", _action},
                { "testingAB", GameUIManager.UserData.ABtesting},
				{ "buildVersion", GameHelper.instance.buildVersion},
				{ "installVersion", GameUIManager.installVersion}
            };
            LogEvent("LogUser", eventData);
        }
	}

	static public void Clamp(string _type, int _value, DateTime _timeClamp)
	{
		if (instance == null)
			return;
		var eventData = new Dictionary<string, object>()
		{
			{ "type", _type},
			{ "timeClamp", _timeClamp.ToString("HH:mm:ss")},
			{ "value", _value},
		};
		LogEvent ("Clamp", eventData);
	}

	static public void ComeBack(string _from)
	{
		if (instance == null)
			return;
		if (GameUIManager.UserData != null)
		{
			var eventData = new Dictionary<string, object>()
			{
				{ "testingAB", GameUIManager.UserData.ABtesting},
				{ "lastHour", GameUIManager.lastHoursAgo},
				{ "from", _from},
				{ "session", GameUIManager.UserData.totalOpen},
			};
			LogEvent ("ComeBack", eventData);
		}
	}

	static public void ContentVersion(string _version)
	{
		if (instance == null)
			return;
		if (GameUIManager.UserData != null)
		{
			var eventData = new Dictionary<string, object>()
			{
				{ "testingAB", GameUIManager.UserData.ABtesting },
				{ "version", _version }
			};
			LogEvent ("ContentVersion", eventData);
		}
	}

	static public void DownloadContentDone(string url, string mes, float speed, float size, float time)
    {
		var eventData = new Dictionary<string, object>()
		{
			{ "url", url},
			{ "mes", mes},
			{ "size", size.ToString("0.0")},
			{ "speed", speed.ToString("0.0")},
			{ "time", time.ToString("0.0")},
		};
		LogEvent ("DownloadContentDone", eventData);
	}

	static public void DownloadContentFail(string url, string mes, float speed, float size, float time)
    {
		var eventData = new Dictionary<string, object>()
		{
			{ "url", url},
			{ "mes", mes},
			{ "size", size.ToString("0.0")},
			{ "speed", speed.ToString("0.0")},
			{ "time", time.ToString("0.0")},
		};
		LogEvent ("DownloadContentFail", eventData);
	}

	static public void Timer(string actionName, double seconds, string internet)
	{
		string logEvent = "Timer";
		// Picks the largest threshold the duration strictly exceeds. 12 seconds gives "Timer_10"
		// and 31 gives "Timer_30"; 5 seconds or less keeps the plain "Timer".
		if (seconds > 30)
			logEvent += "_30";
		else if (seconds > 20)
			logEvent += "_20";
        else if (seconds > 15)
            logEvent += "_15";
        else if (seconds > 10)
			logEvent += "_10";
        else if (seconds > 7)
            logEvent += "_7";
        else if (seconds > 5)
            logEvent += "_5";
        var eventData = new Dictionary<string, object>()
		{
			{ "event", actionName},
			{ "seconds", seconds.ToString("0.0")},
			{ "internet", internet},
            { "testingAB", GameUIManager.UserData.ABtesting }
        };
		LogEvent (logEvent, eventData);
	}

	static public void Start(int count)
	{
		// Whole days since first open, so "<= 7" means within the first eight days.
		long daysFromFirstOpen = (long)GameUIManager.timeSpanFromFirstOpen.TotalDays;
		string logEvent = "Start";
		// Only a count of exactly 20 in that early window sends "Start_20". Every other call sends
		// "Start", and the count is still in the payload.
		if (count == 20 && daysFromFirstOpen <= 7)
			logEvent += "_" + count;
        var eventData = new Dictionary<string, object>()
        {
            { "count", count }
        };
        LogEvent (logEvent, eventData);
	}

	static public void Unlock(int count)
	{
		long daysFromFirstOpen = (long)GameUIManager.timeSpanFromFirstOpen.TotalDays;
		string logEvent = "Unlock";
		// Follows the same rule as Start with 3 as the marked count, so only the third unlock in
		// the window sends "Unlock_3".
		if (count == 3 && daysFromFirstOpen <= 7)
			logEvent += "_" + count;
        var eventData = new Dictionary<string, object>()
        {
            { "count", count }
        };
        LogEvent (logEvent, eventData);
	}

	static public void LivesEmpty(string screen)
	{
		var eventData = new Dictionary<string, object>()
		{
			{ "screen", screen }
		};
		LogEvent("LivesEmpty", eventData);
	}

	static public void LivesEmptyThenQuit(string screen)
	{
		var eventData = new Dictionary<string, object>()
		{
			{ "screen", screen }
		};
		LogEvent("LivesEmptyThenQuit", eventData);
	}

	static public void LivesEmptyThenComeBack(string screen)
	{
		var eventData = new Dictionary<string, object>()
		{
			{ "screen", screen }
		};
		LogEvent("LivesEmptyThenComeBack", eventData);
	}

	static public void SuggestUnlock(string action)
	{
		var eventData = new Dictionary<string, object>()
		{
			{ "action", action }
		};
		LogEvent("SuggestUnlock", eventData);
	}

	public void LivesByAds(string screen)
    {
        // Logged only when the player has no lives left at the moment of the call.
        if (GameUIManager.UserData.currentLife == 0)
        {
            var eventData = new Dictionary<string, object>()
            {
                { "screen", screen }
            };
            LogEvent("LivesByAds", eventData);
        }
    }

	static public void LivesByIAP(string package)
    {
        // As with LivesByAds, this is logged only when the current life count is 0.
        if (GameUIManager.UserData.currentLife == 0)
        {
            var eventData = new Dictionary<string, object>()
            {
                { "package", package }
            };
            LogEvent("LivesByIAP", eventData);
        }
    }

	static public void LogEvent(string eventName, Dictionary<string, object> eventData = null)
	{
		// Drops the call when the component is absent, when the name is null or empty, or when
		// debug mode is on.
		if (instance == null || string.IsNullOrEmpty(eventName) || UILog.isDebugMode)
			return;
		// Names over 32 characters are cut to their first 32, so two long names that share a
		// 32-character prefix arrive as the same event.
		if (eventName.Length >= 32)
			eventName = eventName.Substring(0, 32);
		if (eventData == null)
		{
            Analytics.CustomEvent(eventName, null);
            FirebaseHelper.LogEvent(eventName, null);
		}
		else
		{
            // Both services receive the identical name and dictionary.
            Analytics.CustomEvent(eventName, eventData);
            FirebaseHelper.LogEvent(eventName, eventData);
        }
	}
	#endregion
}
