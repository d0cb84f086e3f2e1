using System;
using System.IO;
using System.Linq;
using Firebase;
using Firebase.Messaging;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Gives each test a fresh game state and reads back what the stand-ins print.
/// </summary>
public abstract class SceneTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	protected SceneTest()
	{
		FirebaseHelper.instance = null;
		AnalyticsHelper.instance = null;
		GameUIManager.UserData = null;
		GameUIManager.curTrack = null;
		GameUIManager.curStage = null;
		FirebaseHelper.infinityLifeGift = 0;
		UILog.isDebugMode = false;
		FirebaseApp.dependencyError = null;
		Console.SetOut(output);
	}

	public void Dispose()
	{
		// Each Initialize adds the message handler once; take it off so the next test's is the only one.
		FirebaseMessaging.MessageReceived -= FirebaseHelper.OnMessageReceived;
		Console.SetOut(console);
	}

	protected static GameObject StartScene()
	{
		GameObject scene = Example.Load();
		scene.SendMessage("Start");
		return scene;
	}

	protected string[] Lines(string start)
	{
		return output.ToString().Split('\n').Select(x => x.TrimEnd('\r')).Where(x => x.StartsWith(start)).ToArray();
	}

	protected FirebaseStatus Initialize()
	{
		FirebaseStatus status = FirebaseStatus.Faulted;
		FirebaseHelper.Initialize(result => status = result, true);
		return status;
	}

	protected FirebaseStatus InitializeAndFetch()
	{
		Initialize();
		FirebaseStatus fetched = FirebaseStatus.Getting;
		FirebaseHelper.FetchRemoteData(status => fetched = status, TimeSpan.Zero);
		return fetched;
	}
}
