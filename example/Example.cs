// The start: does what Unity does when it loads the game's scene, then starts it.
using UnityEngine;

public static class Example
{
	public static void Main()
	{
		Load().SendMessage("Start");
	}

	/// <summary>
	/// Creates the scene's components, waking each, and sets what the inspector would set.
	/// </summary>
	public static GameObject Load()
	{
		GameObject scene = new GameObject("Game");
		scene.AddComponent<GameHelper>().buildVersion = 1;
		GameUIManager gameUIManager = scene.AddComponent<GameUIManager>();
		gameUIManager.menuTop = scene.AddComponent<UIAnimation>();
		scene.AddComponent<LifeCountdownHelper>();
		scene.AddComponent<FirebaseHelper>();
		scene.AddComponent<AnalyticsHelper>();
		AppsFlyerHelper appsFlyerHelper = scene.AddComponent<AppsFlyerHelper>();
		appsFlyerHelper.devKey = "example-dev-key";
		appsFlyerHelper.androidAppId = "com.example.musicgame";
		scene.AddComponent<ApplovinHelper>();
		return scene;
	}
}
