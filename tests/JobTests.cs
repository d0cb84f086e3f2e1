/*
 * Runs each main job of the game's helpers once, through the scene that Example.Load builds and
 * starts, and judges it by the lines printed to the captured console. SceneTest clears the shared
 * statics before each fact, but PlayerPrefs values are not cleared, since they sit in a static
 * dictionary and in PlayerPrefs.txt. Facts that count with them therefore reset them first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Firebase;
using Firebase.Messaging;
using UnityEngine;
using Xunit;

/// <summary>
/// One short test a job, through the scene as the start builds it.
/// </summary>
public class JobTests : SceneTest
{
	/// <summary>
	/// The failed first check leaves Faulted, and a second CheckStatus with the error cleared must
	/// reach Available. Assert.Single over the whole output shows AppsFlyer was started once, not
	/// during the failed start.
	/// </summary>
	[Fact]
	public void StartResolvesFirebaseAndInitializesAppsFlyer()
	{
		FirebaseApp.dependencyError = new InvalidOperationException("no services");
		StartScene();
		Assert.Equal(FirebaseStatus.Faulted, FirebaseHelper.Status);

		FirebaseApp.dependencyError = null;
		FirebaseHelper.instance.CheckStatus(false);

		Assert.Equal(DependencyStatus.Available, FirebaseHelper.DependencyStatus);
		Assert.Single(Lines("[AppsFlyer] init " + AppsFlyerHelper.instance.devKey));
		Assert.Single(Lines("[AppsFlyer] setAppID " + AppsFlyerHelper.instance.androidAppId));
	}

	/// <summary>
	/// The messaging stub answers a TokenReceived subscription at once, so the token can be checked
	/// as soon as Initialize returns.
	/// </summary>
	[Fact]
	public void InitializeHandsThePushTokenToAppsFlyer()
	{
		StartScene();

		Assert.Equal(FirebaseStatus.Initialized, Initialize());
		Assert.NotEmpty(FirebaseHelper.firebaseToken);
		Assert.Single(Lines("[AppsFlyer] updateServerUninstallToken " + FirebaseHelper.firebaseToken));
	}

	[Fact]
	public void RemoteConfigGivesFetchedValuesOverDefaults()
	{
		StartScene();
		// Worked case: lifeMax is 12 by default and 20 fetched, giving 20; levelScale 1 becomes
		// 2.5; testingAB A becomes B; lifeBySeconds, absent from the file, keeps its default of
		// 180.
		FirebaseHelper.defaultRemoteConfig = new Dictionary<string, object> { { "lifeMax", 12 }, { "levelScale", 1f }, { "testingAB", "A" }, { "lifeBySeconds", 180 } };
		string remote = Path.GetTempFileName();
		File.WriteAllText(remote, "{ \"lifeMax\": 20, \"levelScale\": 2.5, \"testingAB\": \"B\" }");
		Environment.SetEnvironmentVariable("FIREBASE_REMOTE_CONFIG", remote);

		FirebaseStatus fetched = InitializeAndFetch();

		Assert.Equal(FirebaseStatus.Completed, fetched);
		Assert.Equal(20, FirebaseHelper.RemoteGetValueInt("lifeMax"));
		Assert.Equal(2.5f, FirebaseHelper.RemoteGetValueFloat("levelScale"));
		Assert.Equal("B", FirebaseHelper.RemoteGetValueString("testingAB"));
		Assert.Equal(180, FirebaseHelper.RemoteGetValueInt("lifeBySeconds"));
		File.Delete(remote);
	}

	[Fact]
	public void FirebaseEventsKeepNumbersAndBucketSessions()
	{
		StartScene();

		// The Parameter stub quotes only strings, so the expected line shows int, long and float
		// sent as numbers and the double 1.5 sent as text.
		FirebaseHelper.LogEvent("Score", new Dictionary<string, object> { { "int", 3 }, { "long", 4L }, { "float", 0.5f }, { "double", 1.5 }, { "text", "x" } });
		// Event names bucket the count downward while the values keep it: 3 gives session_3, 7
		// gives session_5 and 60 gives session_50.
		FirebaseHelper.UserSession(3);
		FirebaseHelper.UserSession(7);
		FirebaseHelper.UserSession(60);

		Assert.Equal(new[]
		{
			"[FirebaseAnalytics] LogEvent Score int=3 long=4 float=0.5 double=\"1.5\" text=\"x\"",
			"[FirebaseAnalytics] LogEvent session_3 session=3",
			"[FirebaseAnalytics] LogEvent session_5 session=7",
			"[FirebaseAnalytics] LogEvent session_50 session=60",
		}, Lines("[FirebaseAnalytics] LogEvent"));
		Assert.Equal(new[]
		{
			"[FirebaseAnalytics] SetUserProperty session_3=3",
			"[FirebaseAnalytics] SetUserProperty session_5=7",
			"[FirebaseAnalytics] SetUserProperty session_50=60",
		}, Lines("[FirebaseAnalytics] SetUserProperty"));
	}

	[Fact]
	public void PushMessageGivesInfiniteLifeAndOpensItsLink()
	{
		StartScene();
		Initialize();
		// A shown top menu lets the gift apply at once instead of being held in infinityLifeGift.
		GameUIManager.instance.menuTop.state = UIAnimation.State.IsShow;
		// The running period ends an hour from now, so the expected end of running plus 180
		// minutes shows an infinityLife of 3 taken as hours and added to that period, rather than
		// counted from now.
		long running = DateTime.Now.AddHours(1).Ticks;
		GameUIManager.UserData.infinityLifeCountDown = running;

		FirebaseMessaging.Deliver(new FirebaseMessage { Data = new Dictionary<string, string> { { "infinityLife", "3" }, { "openUrl", "https://example.com/gift" } } });

		Assert.Equal(running + TimeSpan.FromMinutes(180).Ticks, GameUIManager.UserData.infinityLifeCountDown);
		Assert.Equal(0, FirebaseHelper.infinityLifeGift);
		Assert.Single(Lines("[Application] OpenURL https://example.com/gift"));
	}

	[Fact]
	public void LogTrackSendsTheStageTotalsUnderTheTrackId()
	{
		StartScene();
		UserData user = GameUIManager.UserData;
		// Without player data these calls must print nothing, or the exact one-line assertions
		// below fail.
		GameUIManager.UserData = null;
		AnalyticsHelper.LogTrack("Play");
		AnalyticsHelper.MostHardTrack();
		AnalyticsHelper.LevelProcess("LevelUp");
		GameUIManager.UserData = user;
		GameUIManager.curTrack = new Track { id = "track01" };
		GameUIManager.curStage = new Stage { index = 4, totalPlay = 5, totalPlayPass = 3, totalPlayEnd = 2, totalTime = 1.5f };

		AnalyticsHelper.LogTrack("Play", 2, 80, 60);

		Assert.Equal(new[] { "[Analytics] CustomEvent track01 event=Play rank=2 process=80 perfect=60 totalPlay=5 totalPlayPass=3 totalPlayEnd=2 totalTime=1.5 index=4 testingAB= installVersion=0" },
			Lines("[Analytics]"));
		Assert.Equal(new[] { "[FirebaseAnalytics] LogEvent track01 event=\"Play\" rank=2 process=80 perfect=60 totalPlay=5 totalPlayPass=3 totalPlayEnd=2 totalTime=1.5 index=4 testingAB=\"\" installVersion=0" },
			Lines("[FirebaseAnalytics]"));
	}

	[Fact]
	public void RewardedAdSendsShowAndVideoEvents()
	{
		StartScene();
		UserData user = GameUIManager.UserData;
		// This call without player data must send nothing either, as the counts below show.
		GameUIManager.UserData = null;
		AnalyticsHelper.ShowAdRewarded_Success("Revive");
		GameUIManager.UserData = user;

		AnalyticsHelper.ShowAdRewarded_Success("Revive");

		Assert.Single(Lines("[Analytics] CustomEvent ShowAd_Rewarded testingAB= stage=Main internet="));
		Assert.Equal(new[] { "ShowAd_Rewarded", "VideoAds_Show", "VideoAds_Show_Revive" }, Array.ConvertAll(Lines("[FirebaseAnalytics] LogEvent"), x => x.Split(' ')[2]));
		Assert.Single(Lines("[FirebaseAnalytics] LogEvent VideoAds_Show_Revive action=\"Revive\" lives=0 stageUnlocked=0"));
	}

	[Fact]
	public void AppsFlyerCountersContinueAfterARestart()
	{
		PlayerPrefs.SetInt("lvup", 0);
		StartScene();
		AppsFlyerHelper.Log(AppsFlyerHelper.eventId.lvup);

		// The second StartScene rebuilds the components but not the prefs dictionary, so the
		// counter goes on: lvup_1, then lvup_2, with 2 stored.
		StartScene();
		AppsFlyerHelper.Log(AppsFlyerHelper.eventId.lvup);

		Assert.Equal(2, PlayerPrefs.GetInt("lvup", 0));
		Assert.Equal(new[] { "[AppsFlyer] trackRichEvent lvup_1 lvup=1", "[AppsFlyer] trackRichEvent lvup_2 lvup=2" }, Lines("[AppsFlyer] trackRichEvent"));
	}

	[Fact]
	public void ApplovinStartLogs()
	{
		GameObject scene = new GameObject("Ads");
		scene.AddComponent<ApplovinHelper>();

		scene.SendMessage("Start");

		Assert.Single(Lines("Applovin Initialized"));
	}

	[Fact]
	public void ClonesCopyOnlyTheFieldsTheyName()
	{
		Track track = new Track { id = "t", index = 1, name = "n", artist = "a", level = 2, urlAudio = "ua", urlMidi = "um", updateTime = "u", status = "s", midiType = 0, speed = 1f, smoothCam = 1 };
		Stage stage = new Stage { id = "s", index = 1, perfect = 2, process = 3, rank = 4, totalPlay = 5, unlock = 1, unlockTemp = 6, numb = 7, totalPlayPass = 8, bestScore = 9 };

		Track trackCopy = track.Clone();
		Stage stageCopy = stage.Clone();

		// Fields that Clone skips come back as null, -1, 0.135 and 5 here, and as 0 for numb,
		// totalPlayPass and bestScore. 5L and 6L must stay long, since a boxed int and a boxed
		// long never compare equal.
		Assert.Equal(new object[] { "t", 1, "n", "a", 2, "ua", "um", "u", null, -1, 0.135f, 5 },
			new object[] { trackCopy.id, trackCopy.index, trackCopy.name, trackCopy.artist, trackCopy.level, trackCopy.urlAudio, trackCopy.urlMidi, trackCopy.updateTime, trackCopy.status, trackCopy.midiType, trackCopy.speed, trackCopy.smoothCam });
		Assert.Equal(new object[] { "s", 1, 2, 3, 4, 5L, 1, 6L, 0, 0L, 0 },
			new object[] { stageCopy.id, stageCopy.index, stageCopy.perfect, stageCopy.process, stageCopy.rank, stageCopy.totalPlay, stageCopy.unlock, stageCopy.unlockTemp, stageCopy.numb, stageCopy.totalPlayPass, stageCopy.bestScore });
	}
}
