/*
 * Initializes the AppsFlyer SDK and sends events to it, keeping a per-event counter that survives
 * restarts. Awake publishes the component as instance and keeps it across scene loads. Start
 * initializes the SDK, then LoadEvent fills eventDic from PlayerPrefs with one integer per eventId
 * name. Log raises that counter through SetEvent, which also writes it back, and uses the new
 * count to build a suffixed event name and to thin out frequent ad events. The other log methods
 * send one-off events without touching the counters.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class AppsFlyerHelper : MonoBehaviour
{
	public string devKey = string.Empty;
    public string androidAppId = string.Empty;
	public string iOSAppId = string.Empty;

    public static AppsFlyerHelper instance;
	/// <summary>
	/// Holds a running count per eventId, mirrored in PlayerPrefs under the enum value's name. It
	/// stays null until LoadEvent runs.
	/// </summary>
	static Dictionary<eventId, int> eventDic;
    public enum eventId
    {
        lvup,
        banner_ad,
        banner_ad_click,
        interstitial_ads,
        interstitial_ads_click,
        video_ads,
        video_ads_click,
        iap_vip,
        iap_vip_discount_75,
        iap_removead,
        iap_50_lives,
        iap_24_hours,
		session
    }

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(this);
	}

    void Start()
    {
        try
        {
            AppsFlyer.init(instance.devKey);
            AppsFlyer.setAppID(instance.androidAppId);
			AppsFlyer.loadConversionData("StartUp");
            AppsFlyer.getConversionData();
			UILog.Log("[AppsFlyer] Initialize: " + instance.devKey + " " + instance.androidAppId);
            // Counters load only after the SDK calls succeed. If one of those calls throws,
            // eventDic stays null and Log's counts come back as 0.
            LoadEvent();
        }
        catch (Exception e)
        {
            UILog.LogError("[AppsFlyer] Exception: " + e.Message + "\n" + e.StackTrace);
        }
    }

    static public void Log(eventId id)
    {
        // Returns only when both are null. If the component exists but the counters are not
        // loaded, SetEvent yields 0 and the event still goes out, for example as "lvup_0".
        if (instance == null && eventDic == null)
        {
			return;
        }
        try
        {
            int count = SetEvent(id);
            // Ad events are also sent under their plain name on every call, before the thinning
            // below.
            if (id == eventId.banner_ad || id == eventId.banner_ad_click
                || id == eventId.interstitial_ads || id == eventId.interstitial_ads_click
                || id == eventId.video_ads || id == eventId.video_ads_click)
            {
                AppsFlyer.trackRichEvent(id.ToString(), new Dictionary<string, string> { { id.ToString(), count.ToString() } });
                Debug.Log("[AppsFlyerHelper] Log " + id.ToString() + " " + count);
            }
            string countStr = count.ToString();
            // Counts 1 to 10 keep their number as the suffix, and anything above becomes "_N", so
            // the 15th lvup is sent as "lvup_N".
            if (count > 10)
                countStr = "N";
            string key = id.ToString() + "_" + countStr;
            if (id == eventId.interstitial_ads || id == eventId.interstitial_ads_click)
            {
                // Interstitial and video counts 1-4 are sent, then only multiples of 5. Count 7
                // stops here, count 10 goes out as "..._10" and count 15 as "..._N".
                if (count >= 5 && count % 5 != 0)
                {
                    UILog.Log("[AppsFlyerHelper] Log " + key + " RETURN " + count);
                    return;
                }
            }
            if (id == eventId.video_ads || id == eventId.video_ads_click)
            {
                if (count >= 5 && count % 5 != 0)
                {
					UILog.Log("[AppsFlyerHelper] Log " + key + " RETURN " + count);
					return;
				}
            }

            if (id == eventId.banner_ad || id == eventId.banner_ad_click)
            {
                // Banners are thinned more: counts 1-9 are sent, then only multiples of 10.
                if (count >= 10 && count % 10 != 0)
                {
					UILog.Log("[AppsFlyerHelper] Log " + key + " RETURN " + count);
					return;
				}
            }
            AppsFlyer.trackRichEvent(key, new Dictionary<string, string>() { { id.ToString(), count.ToString() } });
            Debug.Log("[AppsFlyerHelper] Log " + key + " " + count);
        }
        catch (Exception e)
        {
            UILog.LogError("[AppsFlyerHelper] Log " + e.Message);
        }
    }

	static public void LogLevelUpMax(int max)
	{
		if (instance == null)
			return;
		string eventName = "lvup_max";
		// A max of zero or below sends the plain "lvup_max"; a max of 5 sends "lvup_max_5".
		if(max > 0)
			eventName = "lvup_max_" + max;
		AppsFlyer.trackEvent(eventName, eventName);
	}

	static public void LogFirstOpen()
	{
		if (instance == null)
			return;
		string eventName = "firstopen";
		AppsFlyer.trackEvent(eventName, eventName);
	}

	static public void LogUnlock(int count)
	{
        if (instance == null)
			return;
		// Uses the same naming rule as AnalyticsHelper.Unlock: only a count of 3 within seven
		// whole days of first open becomes "Unlock_3".
		long daysFromFirstOpen = (long)GameUIManager.timeSpanFromFirstOpen.TotalDays;
        string logEvent = "Unlock";
		if (count == 3 && daysFromFirstOpen <= 7)
			logEvent += "_" + count;
        var eventData = new Dictionary<string, string>()
        {
            {"count", count.ToString() }
        };
        AppsFlyer.trackRichEvent (logEvent, eventData);
		Debug.Log ("[AppsFlyerHelper] Log " + logEvent + " " + count);
    }

	static public void LogStart(int count)
	{
		if (instance == null)
			return;
		long daysFromFirstOpen = (long)GameUIManager.timeSpanFromFirstOpen.TotalDays;
		string logEvent = "Start";
		// Within the same window, only the 20th start gets the "Start_20" name.
		if (count == 20 && daysFromFirstOpen <= 7)
			logEvent += "_" + count;
		var eventData = new Dictionary<string, string>()
		{
			{ "count", count.ToString() }
		};
		AppsFlyer.trackRichEvent (logEvent, eventData);
		Debug.Log ("[AppsFlyerHelper] Log " + logEvent + " " + count);
    }

	private static void LoadEvent()
	{
		eventDic = new Dictionary<eventId, int>();
		foreach (eventId id in Enum.GetValues(typeof(eventId)))
		{
			// Missing keys read as 0, so a fresh install starts every counter at zero.
			int eventCount = PlayerPrefs.GetInt(id.ToString(), 0);
			eventDic.Add(id, eventCount);
		}
	}

	public static void SaveEvent()
	{
		// Does nothing before LoadEvent has run; afterwards it writes every counter back and
		// flushes.
		if (eventDic != null)
		{
			foreach (var entry in eventDic)
				PlayerPrefs.SetInt(entry.Key.ToString(), entry.Value);
			PlayerPrefs.Save();
		}
	}

	private static int SetEvent(eventId id, bool autoSave = true)
	{
		// Returns the count after incrementing, so a stored 4 returns 5. If the counters are not
		// loaded, it returns 0 without saving.
		if (eventDic != null && eventDic.ContainsKey(id))
		{
			eventDic[id]++;
			int total = eventDic[id];
			if (autoSave)
			{
				PlayerPrefs.SetInt(id.ToString(), total);
				PlayerPrefs.Save();
			}
			return total;
		}
		return 0;
	}
}
