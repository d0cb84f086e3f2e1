/*
 * Checks the smaller rules the helper jobs rest on, each from a freshly started scene: which calls
 * are dropped, how names and URLs are cut, how counts are bucketed or thinned, how a failed fetch
 * shows, and when a push gift is held back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Messaging;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths the jobs rest on.
/// </summary>
public class RuleTests : SceneTest
{
	[Fact]
	public void AnalyticsLogEventIsGatedAndCutsLongNames()
	{
		StartScene();
		// Only this call may print, cut to 32 characters; debug mode and a null instance each
		// suppress the event.
		AnalyticsHelper.LogEvent("Name_That_Is_Longer_Than_32_Characters");
		UILog.isDebugMode = true;
		AnalyticsHelper.LogEvent("InDebugMode");
		UILog.isDebugMode = false;
		AnalyticsHelper.instance = null;
		AnalyticsHelper.LogEvent("WithoutInstance");

		Assert.Equal(new[] { "[Analytics] CustomEvent Name_That_Is_Longer_Than_32_Char" }, Lines("[Analytics]"));
	}

	[Fact]
	public void LoadContentErrorKeepsTheOuterThirdsOfEachUrl()
	{
		StartScene();
		// Worked case: the 31-character audio URL keeps its first 10 characters and its last 11,
		// with the middle 10 shown as "...", and "abc" keeps "a" and "c". Both fit keeping
		// length/3 characters at the front and everything after twice that.
		GameUIManager.curTrack = new Track { id = "t", urlAudio = "https://cdn.example.com/a/1.mp3", urlMidi = "abc" };

		AnalyticsHelper.LoadContentError("timeout");

		Assert.Single(Lines("[Analytics] CustomEvent LoadContentError message=timeout trackId=t urlAudio=https://cd...com/a/1.mp3 urlMidi=a...c"));
	}

	[Fact]
	public void TimerBucketsByTheLargestThresholdPassed()
	{
		StartScene();

		// 5 seconds gives plain Timer, 12 gives Timer_10 and 31 gives Timer_30, the largest
		// threshold passed.
		AnalyticsHelper.Timer("Load", 5, "wifi");
		AnalyticsHelper.Timer("Load", 12, "wifi");
		AnalyticsHelper.Timer("Load", 31, "wifi");

		Assert.Equal(new[] { "Timer", "Timer_10", "Timer_30" }, Lines("[Analytics]").Select(x => x.Split(' ')[2]));
	}

	[Fact]
	public void AppsFlyerThinsAdEventsAndNamesHighCountsN()
	{
		// All counters start at zero. Of 20 calls each, video and interstitial ads send counts 1
		// to 5 and 10, then N twice; banners send 1 to 10, then N once.
		foreach (AppsFlyerHelper.eventId id in Enum.GetValues(typeof(AppsFlyerHelper.eventId)))
			PlayerPrefs.SetInt(id.ToString(), 0);
		StartScene();

		for (int i = 0; i < 20; i++)
		{
			AppsFlyerHelper.Log(AppsFlyerHelper.eventId.video_ads);
			AppsFlyerHelper.Log(AppsFlyerHelper.eventId.interstitial_ads);
			AppsFlyerHelper.Log(AppsFlyerHelper.eventId.banner_ad);
		}

		string[] sent = Lines("[AppsFlyer] trackRichEvent").Select(x => x.Split(' ')[2]).ToArray();
		Assert.Equal(new[] { "video_ads_1", "video_ads_2", "video_ads_3", "video_ads_4", "video_ads_5", "video_ads_10", "video_ads_N", "video_ads_N" },
			sent.Where(x => x.StartsWith("video_ads_")));
		Assert.Equal(new[] { "interstitial_ads_1", "interstitial_ads_2", "interstitial_ads_3", "interstitial_ads_4", "interstitial_ads_5", "interstitial_ads_10", "interstitial_ads_N", "interstitial_ads_N" },
			sent.Where(x => x.StartsWith("interstitial_ads_")));
		Assert.Equal(Enumerable.Range(1, 10).Select(x => "banner_ad_" + x).Append("banner_ad_N"), sent.Where(x => x.StartsWith("banner_ad_")));
	}

	[Fact]
	public void RemoteFetchWithoutValuesFails()
	{
		StartScene();
		// With no file named, the stub's fetch fails, giving UnkownError; unknown keys then read
		// as 0 and as empty.
		Environment.SetEnvironmentVariable("FIREBASE_REMOTE_CONFIG", null);

		FirebaseStatus fetched = InitializeAndFetch();

		Assert.Equal(FirebaseStatus.UnkownError, fetched);
		Assert.Equal(0, FirebaseHelper.RemoteGetValueInt("notAKey"));
		Assert.Equal(string.Empty, FirebaseHelper.RemoteGetValueString("notAKey"));
	}

	[Fact]
	public void PushGiftWaitsWhileTheTopMenuIsHidden()
	{
		StartScene();
		Initialize();
		// The top menu starts as IsHide, so the gift of 3 is held and the countdown is left
		// unchanged.
		long countDown = GameUIManager.UserData.infinityLifeCountDown;

		FirebaseMessaging.Deliver(new FirebaseMessage { Data = new Dictionary<string, string> { { "infinityLife", "3" } } });

		Assert.Equal(3, FirebaseHelper.infinityLifeGift);
		Assert.Equal(countDown, GameUIManager.UserData.infinityLifeCountDown);
	}

	[Fact]
	public void LogSongSendsPlayFiguresOnlyWithAPlayTime()
	{
		StartScene();
		GameUIManager.curTrack = new Track { id = "t", name = "Song" };
		GameUIManager.curStage = new Stage { unlock = 1 };

		// A play time of 0 drops process, pefect and play_time from the event; unlock 1 is sent as
		// default.
		FirebaseHelper.LogSong("song_end", 2, 0.5f, 0.25f, 100, 0f);
		FirebaseHelper.LogSong("song_end", 2, 0.5f, 0.25f, 100, 30f);

		Assert.Equal(new[]
		{
			"[FirebaseAnalytics] LogEvent song_end name=\"Song\" id=\"t\" unlock=\"default\" star=2 score=100",
			"[FirebaseAnalytics] LogEvent song_end name=\"Song\" id=\"t\" unlock=\"default\" star=2 process=0.5 pefect=0.25 play_time=30 score=100",
		}, Lines("[FirebaseAnalytics]"));
	}
}
