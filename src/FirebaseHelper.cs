/*
 * Wraps the Firebase Unity SDK in static calls backed by one persistent MonoBehaviour: dependency
 * checks, setup of analytics, messaging and remote config, remote config fetches, user properties,
 * events and push-message handling. State lives on the first instance and is read through the
 * static DependencyStatus and Status properties, so every static call sees the same values. Awake
 * runs DoCheckStatus, which starts CheckAndFixDependencies and waits for its callback. Initialize
 * proceeds only once dependencies are Available, and DoFetchRemoteData only once Status is
 * Initialized. User-property and event calls return without effect until dependencies are
 * Available, and push messages go to OnReceivedMessageData subscribers and may grant a pending
 * gift or open a link.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using Firebase;
using Firebase.Analytics;
using Firebase.Messaging;
using Firebase.RemoteConfig;

public class FirebaseHelper : MonoBehaviour
{
    /// <summary>
    /// Raised from OnMessageReceived with the message's key-value data, before that data is logged;
    /// it only fires for messages whose Data is non-null.
    /// </summary>
    public delegate void OnMessageReceivedDelegate(IDictionary<string, string> data);
    public static event OnMessageReceivedDelegate OnReceivedMessageData = null;
    [SerializeField]
    DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;
    /// <summary>
    /// Unity's bool conversion treats a missing or destroyed instance as false, so reads then
    /// report UnavailableOther and writes are dropped; Status below works the same way and falls
    /// back to Faulted.
    /// </summary>
    public static DependencyStatus DependencyStatus { get { return instance ? instance.dependencyStatus : DependencyStatus.UnavailableOther; } set { if (instance) instance.dependencyStatus = value; } }
    FirebaseStatus status = FirebaseStatus.Faulted;
    public static FirebaseStatus Status { get { return instance ? instance.status : FirebaseStatus.Faulted; } private set { if (instance) instance.status = value; } }
    /// <summary>
    /// Set by the first helper to run Awake; later helpers leave it unchanged, so all shared state
    /// stays on that first object.
    /// </summary>
    public static FirebaseHelper instance { get; set; }
    [SerializeField]
    static float timeOut = 5f;
    /// <summary>
    /// Gift from a push message that could not be applied at once; OnMessageReceived resets it to 0
    /// after applying it.
    /// </summary>
    public static int infinityLifeGift = 0;
    /// <summary>
    /// Empty until OnTokenReceived stores the messaging token.
    /// </summary>
    public static string firebaseToken = string.Empty;
    /// <summary>
    /// While null, each wait in the loops resumes on the next frame.
    /// </summary>
    public static WaitForSeconds waitTime = null;

    void Awake()
    {
        try
        {
            // Keeps the object across scene loads; a second helper is kept too and runs its own
            // CheckStatus, but its reads and writes go through the first instance.
            DontDestroyOnLoad(this);
            if (instance == null)
            {
                instance = this;
            }
            // false means only the dependency check runs here; Initialize has to be called
            // afterwards, directly or through DoCheckStatus with onCheckDoneInit set to true.
            CheckStatus(false);
        }
        catch (Exception ex)
        {
            Debug.LogError("[FirebaseHelper] Exception: " + ex.Message);
        }
    }

    /// <summary>
    /// The coroutine runs on this object, so it stops if the object is destroyed.
    /// </summary>
    public void CheckStatus(bool onCheckDoneInit)
    {
        StartCoroutine(DoCheckStatus(onCheckDoneInit));
    }

    /// <summary>
    /// Public and static so callers can also yield it from their own coroutine. A new check starts
    /// only when dependencies aren't Available and none is running; the loop then polls once per
    /// wait until the callback moves Status off Checking or timeOut passes, e.g. about 300 frames
    /// at 60 fps for the 5 second default. Initialize is then called whether or not the check
    /// finished, and its own guard skips setup unless dependencies are Available.
    /// </summary>
    public static IEnumerator DoCheckStatus(bool onCheckDoneInit, bool initRemote = false)
    {
        if (DependencyStatus != DependencyStatus.Available && Status != FirebaseStatus.Checking)
        {
            bool isProcess = true;
            float elapsedTime = 0f;
            CheckAndFixDependencies((dependenciesStatus) =>
            {
                // Copying the result into Status is what lets the wait loop below end before the
                // timeout.
                Status = dependenciesStatus;

            });
            while (Status == FirebaseStatus.Checking && elapsedTime < timeOut && isProcess)
            {
                Debug.LogWarning("[Firebase] DoCheckStatus: " + Status + " " + elapsedTime.ToString("0.0"));
                elapsedTime += Time.deltaTime;
                yield return waitTime;
            }
        }
        else Debug.Log("[Firebase] DoCheckStatus: " + Status);
        if (onCheckDoneInit)
        {
            Initialize(null, initRemote);
        }
    }

    /// <summary>
    /// Starts the SDK's asynchronous dependency check and reports Available or Faulted through
    /// actionOnDone when it ends; if dependencies are already Available or a check is running, it
    /// reports the current Status at once instead.
    /// </summary>
    public static void CheckAndFixDependencies(Action<FirebaseStatus> actionOnDone = null)
    {
        if (DependencyStatus != DependencyStatus.Available && Status != FirebaseStatus.Checking)
        {
            try
            {
                // Set before the asynchronous call so overlapping calls see a running check and
                // take the else branch. Status only leaves Checking through actionOnDone, which
                // DoCheckStatus supplies.
                Status = FirebaseStatus.Checking;
                Debug.Log("[Firebase] CheckDependencies start: " + DependencyStatus);
                // The continuation runs once the task finishes and reports the result of a check
                // that started successfully.
                FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
                {
                    // A faulted or canceled check has no Result to read, so it is reported as
                    // Faulted below.
                    if (task != null && !task.IsFaulted && !task.IsCanceled)
                    {
                        // Stored before branching, so an Available result unlocks Initialize and
                        // the analytics calls even before actionOnDone runs.
                        DependencyStatus = task.Result;
                        if (DependencyStatus == DependencyStatus.Available)
                        {
                            Debug.Log("[Firebase] CheckDependencies: " + DependencyStatus);
                            if (actionOnDone != null) actionOnDone(FirebaseStatus.Available);
                        }
                        else
                        {
                            Debug.LogError("[Firebase] CheckDependencies: " + DependencyStatus);
                            // Every result other than Available also shows a warning toast naming
                            // that result.
                            UIToast.ShowWaring(string.Format("Could not resolve all Firebase dependencies: {0}", DependencyStatus));
                            if (actionOnDone != null) actionOnDone(FirebaseStatus.Faulted);
                        }
                    }
                    else
                    {
                        Debug.LogError("[Firebase] CheckDependencies: " + DependencyStatus);
                        if (actionOnDone != null) actionOnDone(FirebaseStatus.Faulted);
                    }
                    TimeUtils.LogTime(false, "[Firebase] CheckDependencies: " + DependencyStatus);
                });
            }
            catch (FirebaseException ex)
            {
                // Exceptions thrown while starting the check are reported as Faulted to the
                // callback; Status stays Checking unless that callback changes it.
                Debug.LogError("[Firebase] CheckDependencies: " + ex.Message);
                if (actionOnDone != null) actionOnDone(FirebaseStatus.Faulted);
            }
            catch (Exception ex)
            {
                Debug.LogError("[Firebase] CheckDependencies: " + ex.Message);
                if (actionOnDone != null) actionOnDone(FirebaseStatus.Faulted);
            }
        }
        else
        {
            // Reports the state already held, e.g. Initialized after setup or Checking while a
            // check is under way.
            if (actionOnDone != null) actionOnDone(Status);
            Debug.Log("[Firebase] CheckDependencies again: " + DependencyStatus);
        }
    }

    /// <summary>
    /// Sets up analytics, messaging and, when asked, remote config once dependencies are Available,
    /// then reports the final Status through result. Each path ends by calling result, and a call
    /// made while setup is running or done only reports the current Status.
    /// </summary>
    public static void Initialize(Action<FirebaseStatus> result = null, bool initRemote = false)
    {
        if (DependencyStatus == DependencyStatus.Available && Status != FirebaseStatus.Initialized && Status != FirebaseStatus.Initialing)
        {
            try
            {
                // Initialing is set first so a call that arrives mid-setup takes the else branch.
                Status = FirebaseStatus.Initialing;
                Debug.Log("[Firebase] Initialize " + Status);

                // Analytics
                try
                {
                    // Each SDK area has its own try block, so a failure in one is logged and the
                    // next area is still set up.
                    FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
                    TimeUtils.LogTime(false, "[Firebase] Analytics Initialized");
                }
                catch (FirebaseException ex)
                {
                    UILog.LogError("[Firebase] Analytics Initialized " + ex.Message);
                }
                catch (Exception ex)
                {
                    UILog.LogError("[Firebase] Analytics Initialized " + ex.Message);
                }

                // Messaging
                try
                {
                    // Handlers are added once, since the guard above blocks a second pass after
                    // Initialized.
                    FirebaseMessaging.TokenReceived += OnTokenReceived;
                    FirebaseMessaging.MessageReceived += OnMessageReceived;
                    TimeUtils.LogTime(false, "[Firebase] Messaging Initialized");
                }
                catch (FirebaseException ex)
                {
                    UILog.LogError("[Firebase] Messaging Initialized " + ex.Message);
                }
                catch (Exception ex)
                {
                    UILog.LogError("[Firebase] Messaging Initialized " + ex.Message);
                }

                // Remote Config
                try
                {
                    // Defaults are applied only when initRemote is set and callers have filled
                    // defaultRemoteConfig beforehand; an empty dictionary skips this block.
                    if (initRemote && defaultRemoteConfig != null && defaultRemoteConfig.Count > 0)
                    {
                        FirebaseRemoteConfig.SetDefaults(defaultRemoteConfig);
                        var settings = FirebaseRemoteConfig.Settings;
                        // Developer mode follows the app's debug flag.
                        settings.IsDeveloperMode = UILog.isDebugMode;
                        TimeUtils.LogTime(false, "[Firebase] RemoteConfig Initialized");
                    }
                }
                catch (FirebaseException ex)
                {
                    UILog.LogError("[Firebase] RemoteConfig Initialized " + ex.Message);
                }
                catch (Exception ex)
                {
                    UILog.LogError("[Firebase] RemoteConfig Initialized " + ex.Message);
                }

                // Reached even when a block above logged an error, because those blocks catch
                // their own exceptions.
                Status = FirebaseStatus.Initialized;
                Debug.Log("[Firebase] Status " + Status);
                if (result != null) result(Status);
            }
            catch (FirebaseException ex)
            {
                // Only exceptions outside the inner blocks land here; UnkownError is neither
                // Initialized nor Initialing, so a later call can run setup again.
                Status = FirebaseStatus.UnkownError;
                UILog.LogError("[Firebase] Initialize " + Status + "\n" + ex.Message);
                if (result != null) result(Status);
            }
            catch (Exception ex)
            {
                Status = FirebaseStatus.UnkownError;
                UILog.LogError("[Firebase] Initialize " + Status + "\n" + ex.Message);
                if (result != null) result(Status);
            }
        }
        else
        {
            if (result != null) result(Status);
            Debug.Log("[Firebase] Initialize again " + Status);
        }
    }

    /// <summary>
    /// Needs instance to be set, since the coroutine runs on that object.
    /// </summary>
    public static void FetchRemoteData(Action<FirebaseStatus> actionOnDone, TimeSpan cacheExpiration)
    {
        instance.StartCoroutine(DoFetchRemoteData(actionOnDone, cacheExpiration));
    }

    /// <summary>
    /// Fetches remote config, activates it on success and reports the outcome through actionOnDone,
    /// or TimeOut if the fetch hasn't reported within timeOut. If dependencies aren't Available or
    /// Status isn't Initialized, it ends without calling actionOnDone. isProcess is shared by the
    /// continuation and the wait loop; each checks it before reporting and clears it afterwards.
    /// </summary>
    public static IEnumerator DoFetchRemoteData(Action<FirebaseStatus> actionOnDone, TimeSpan cacheExpiration)
    {
        if (DependencyStatus == DependencyStatus.Available && Status == FirebaseStatus.Initialized)
        {
            bool isProcess = true;
            float elapsedTime = 0f;
            // Debug builds always fetch fresh values.
            if (UILog.isDebugMode)
                cacheExpiration = TimeSpan.Zero;
            FirebaseRemoteConfig.FetchAsync(cacheExpiration).ContinueWith(fetchTask =>
                {
                    if (fetchTask.IsCanceled)
                    {
                        Debug.LogError("Fetch canceled.");
                        if (isProcess) actionOnDone(FirebaseStatus.Canceled);
                        isProcess = false;
                        return;
                    }
                    else if (fetchTask.IsFaulted)
                    {
                        UILog.LogError("Fetch encountered an error.");
                        if (isProcess) actionOnDone(FirebaseStatus.UnkownError);
                        isProcess = false;
                        return;
                    }
                    else if (fetchTask.IsCompleted)
                    {
                        Debug.Log("Fetch completed successfully!");
                    }

                    // Info describes the most recent fetch, which at this point is the one just
                    // finished.
                    var info = FirebaseRemoteConfig.Info;
                    switch (info.LastFetchStatus)
                    {
                        case LastFetchStatus.Success:
                            // Activation makes the fetched values the ones returned by the
                            // RemoteGetValue methods.
                            FirebaseRemoteConfig.ActivateFetched();
                            Debug.Log(string.Format("[Firebase] DoFetchRemoteData Remote data loaded and ready (last fetch time {0}).", info.FetchTime));
                            // Completed is skipped if the wait has already timed out, but the
                            // fetched values are still activated. Every other result is skipped
                            // after a timeout too, so actionOnDone is called once.
                            if (isProcess) actionOnDone(FirebaseStatus.Completed);
                            break;
                        case LastFetchStatus.Failure:
                            switch (info.LastFetchFailureReason)
                            {
                                case FetchFailureReason.Error:
                                    UILog.LogError("[Firebase] DoFetchRemoteData Fetch failed for unknown reason");
                                    if (isProcess) actionOnDone(FirebaseStatus.UnkownError);
                                    break;
                                case FetchFailureReason.Throttled:
                                    UILog.LogError("[Firebase] DoFetchRemoteData Fetch throttled until " + info.ThrottledEndTime);
                                    // A throttled fetch is reported to the caller as TimeOut.
                                    if (isProcess) actionOnDone(FirebaseStatus.TimeOut);
                                    break;
                            }
                            break;
                        case LastFetchStatus.Pending:
                            UILog.Log("[Firebase] DoFetchRemoteData Latest Fetch call still pending.");
                            // A pending fetch is reported as Getting.
                            if (isProcess) actionOnDone(FirebaseStatus.Getting);
                            break;
                    }
                    // Clearing the flag ends the wait loop at its next check and blocks the
                    // timeout callback.
                    isProcess = false;
                });
            // With the 5 second timeOut and a null waitTime at 60 fps, this polls about 300 frames
            // before giving up.
            while (elapsedTime < timeOut && isProcess)
            {
                Debug.LogWarning("TimeOut: " + elapsedTime.ToString("0.0"));
                elapsedTime += Time.deltaTime;
                yield return waitTime;
            }
            // Still set means the continuation has not reported yet.
            if (isProcess)
            {
                isProcess = false;
                actionOnDone(FirebaseStatus.TimeOut);
                UILog.LogError("[Firebase] DoFetchRemoteData TimeOut " + elapsedTime.ToString("0.0"));
                // After a timeout the fetch keeps running, but no longer calls actionOnDone.
                yield break;
            }
            TimeUtils.LogTime(false, "[Firebase] DoFetchRemoteData");
        }
    }

    /// <summary>
    /// Returns the remote value only for a known key; an unknown key gives an empty string, and the
    /// int and float getters below give 0 the same way.
    /// </summary>
    public static string RemoteGetValueString(string name)
    {
        if (FirebaseRemoteConfig.Keys != null && FirebaseRemoteConfig.Keys.Contains(name))
            return FirebaseRemoteConfig.GetValue(name).StringValue;
        return string.Empty;
    }

    public static int RemoteGetValueInt(string name)
    {
        // The long is cast unchecked, so values beyond int range wrap: 4294967297 becomes 1.
        if (FirebaseRemoteConfig.Keys != null && FirebaseRemoteConfig.Keys.Contains(name))
            return (int)FirebaseRemoteConfig.GetValue(name).LongValue;
        return 0;
    }

    public static float RemoteGetValueFloat(string name)
    {
        // The double is narrowed to float, so only about seven significant digits survive.
        if (FirebaseRemoteConfig.Keys != null && FirebaseRemoteConfig.Keys.Contains(name))
            return (float)FirebaseRemoteConfig.GetValue(name).DoubleValue;
        return 0f;
    }

    public static void DatabaseOnline()
    {
    }
    public static void DatabaseOffline()
    {
    }

    static string topic = "Gift";

    /// <summary>
    /// Stored as two separate user properties, each sent as text.
    /// </summary>
    public static void UserInstallVersion(int installVersion, int currentVersion)
    {
        SetUser("installVersion", installVersion);
        SetUser("currentVersion", currentVersion);
    }

    public static void UserSetVip(bool vip)
    {
        SetUser("isVip", vip);
    }

    /// <summary>
    /// Picks an event and property name from the session count: counts of 5 or more fall into the
    /// 5, 10, 25 and 50 buckets, so 7 gives "session_5" and 30 gives "session_25", while lower
    /// counts keep their own number, so 3 gives "session_3". The count is sent both as an event
    /// parameter and as the property value.
    /// </summary>
    public static void UserSession(int session)
    {
        string name = "session";
        if (session >= 50) name = "session_50";
        else if (session >= 25) name = "session_25";
        else if (session >= 10) name = "session_10";
        else if (session >= 5) name = "session_5";
        else name = "session_" + session;
        // The int value becomes an int parameter in LogEvent.
        Dictionary<string, object> dictionary = new Dictionary<string, object> { { "session", session } };
        LogEvent(name, dictionary);
        SetUser(name, session);
    }

    public static void UserTotalTimePlay(long totalTimePlay)
    {
        SetUser("total_time", totalTimePlay);
    }

    public static void UserPlayTime(long playTime)
    {
        SetUser("play_time", playTime);
    }

    public static void UserBannerImpression(int impression)
    {
        SetUser("pro_bad_imp", impression);
    }

    public static void UserBannerClick(int click)
    {
        SetUser("pro_bad_click", click);
    }

    public static void UserIntersititialImpression(int impression)
    {
        SetUser("pro_fad_imp", impression);
    }

    public static void UserIntersititialClick(int click)
    {
        SetUser("pro_fad_click", click);
    }

    public static void UserRewardedVideoImpression(int impression)
    {
        SetUser("pro_rad_imp", impression);
    }

    public static void UserRewardedVideoClick(int click)
    {
        SetUser("pro_rad_click", click);
    }

    public static void UserSongStart(long total)
    {
        SetUser("pro_song_start", total);
    }

    public static void UserSongPass(int total)
    {
        SetUser("pro_song_pass", total);
    }

    public static void UserSongEnd(int total)
    {
        SetUser("pro_song_end", total);
    }

    public static void UserIAPSuccess(int total)
    {
        SetUser("iapltv", total);
    }

    public static void UserSongBuy(int total)
    {
        SetUser("song_buy", total);
    }

    public static void UserABTesting(string type)
    {
        SetUser("AB", type);
    }

    public static void UserStarsOwn(int stars)
    {
        SetUser("Sown", stars);
    }

    public static void UserStageStarZero(int stars)
    {
        SetUser("zero_star", stars);
    }

    public static void UserStageStarOne(int stars)
    {
        SetUser("one_star", stars);
    }

    public static void UserStageStarTwo(int stars)
    {
        SetUser("two_star", stars);
    }

    public static void UserStageStarThree(int stars)
    {
        SetUser("three_star", stars);
    }

    public static void UserStarCollect(int stars)
    {
        SetUser("Scol", stars);
    }

    public static void UserLives(int lives)
    {
        SetUser("lives", lives);
    }

    /// <summary>
    /// Sends property.ToString(), so bools arrive as "True" or "False". Calls made before
    /// dependencies are Available are dropped, and a null property throws inside the try and is
    /// only logged.
    /// </summary>
    static void SetUser(string name, object property)
    {
        try
        {
            if (instance == null || DependencyStatus != DependencyStatus.Available) return;
            FirebaseAnalytics.SetUserProperty(name, property.ToString());
        }
        catch (System.Exception ex)
        {
            Debug.LogError("[Firebase] SetUser: " + ex.Message);
        }
    }

    // Log Event
    public static void LogEvent(string name, Dictionary<string, object> dictionary = null)
    {
        // Dropped without logging when no helper exists or dependencies aren't Available.
        if (instance == null || DependencyStatus != DependencyStatus.Available) return;
        if (string.IsNullOrEmpty(name)) return;
        // Names of 32 characters or more are cut to their first 32, e.g. a 40-character name keeps
        // 32.
        if (name.Length >= 32) name = name.Substring(0, 32);
        try
        {
            if (dictionary != null)
            {
                // float, long and int values keep their numeric type; anything else, such as a
                // double or a bool, is sent as its ToString text, and a null value throws and is
                // logged, so the whole event is dropped.
                Parameter[] parameters = dictionary.Select(x =>
                {
                    if (x.Value is float) return new Parameter(x.Key, (float)x.Value);
                    if (x.Value is long) return new Parameter(x.Key, (long)x.Value);
                    if (x.Value is int) return new Parameter(x.Key, (int)x.Value);
                    return new Parameter(x.Key, x.Value.ToString());
                }).ToArray();
                FirebaseAnalytics.LogEvent(name, parameters);
            }
            else
            {
                FirebaseAnalytics.LogEvent(name);
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError("[Firebase] LogEvent: " + ex.Message);
        }
    }

    /// <summary>
    /// Logs a song event with the current track's name and id, its stage's unlock kind, the star
    /// count and the optional values that pass the checks below.
    /// </summary>
    public static void LogSong(
        string event_name,
        int star,
        float process = -1, float pefect = -1,
        int score = -1, float play_time = -1,
        string obstacle = "")
    {
        if (instance == null || DependencyStatus != DependencyStatus.Available) return;
        if (string.IsNullOrEmpty(event_name)) return;
        if (event_name.Length >= 32) event_name = event_name.Substring(0, 32);
        // Nothing is logged unless both a current track and a current stage are set.
        if (GameUIManager.curTrack != null && GameUIManager.curStage != null)
        {
            List<Parameter> parameters = new List<Parameter>();
            parameters.Add(new Parameter("name", GameUIManager.curTrack.name));
            parameters.Add(new Parameter("id", GameUIManager.curTrack.id));
            // An unlock value of 1 is labeled "default" and any other value "ads".
            parameters.Add(new Parameter("unlock", GameUIManager.curStage.unlock == 1 ? "default" : "ads"));
            parameters.Add(new Parameter("star", star));
            if (play_time > 0)
                parameters.Add(new Parameter("process", process));
            if (play_time > 0)
                parameters.Add(new Parameter("pefect", pefect));
            if (play_time > 0)
                parameters.Add(new Parameter("play_time", play_time));
            // score is sent only when positive, so its default of -1 leaves it out; obstacle is
            // sent only when non-empty.
            if (score > 0)
                parameters.Add(new Parameter("score", score));
            if (!string.IsNullOrEmpty(obstacle))
                parameters.Add(new Parameter("obstacle", obstacle));

            try
            {
                FirebaseAnalytics.LogEvent(event_name, parameters.ToArray());
            }
            catch (System.Exception ex)
            {
                Debug.LogError("[Firebase] LogEvent: " + ex.Message);
            }
        }
    }

    // Log screens.
    public static void LogScreen(string screenName, string screenPopup = "None")
    {
        if (instance == null || DependencyStatus != DependencyStatus.Available) return;
        // Both names must be non-empty; with the default popup name "None", only an explicitly
        // empty popup blocks the call.
        if (string.IsNullOrEmpty(screenName) || string.IsNullOrEmpty(screenPopup)) return;
        FirebaseAnalytics.SetCurrentScreen(screenName, screenPopup);
    }

    /// <summary>
    /// Keeps the latest messaging token in firebaseToken and passes it to
    /// AppsFlyer.updateServerUninstallToken.
    /// </summary>
    static void OnTokenReceived(object sender, TokenReceivedEventArgs e)
    {
        firebaseToken = e.Token;
        UILog.Log("[Firebase] OnTokenReceived:\n" + firebaseToken);
        AppsFlyer.updateServerUninstallToken(firebaseToken);
    }

    /// <summary>
    /// Handles push messages that carry data: subscribers see the data first, then it is logged,
    /// then the "infinityLife" and "openUrl" keys are acted on if present. Messages without data
    /// are ignored.
    /// </summary>
    public static void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        if (e.Message != null && e.Message.Data != null)
        {
            if (OnReceivedMessageData != null)
                OnReceivedMessageData(e.Message.Data);
            string dataText = string.Empty;
            foreach (var item in e.Message.Data)
            {
                // Each pair becomes one line, e.g. "[openUrl]: value".
                dataText += "[" + item.Key + "]: " + item.Value + "\n";
            }
            Debug.Log("[Firebase] OnMessageReceived: " + dataText);

            if (e.Message.Data.ContainsKey("infinityLife"))
            {
                // A non-numeric value gives the default gift of 1, and "3" gives 3.
                infinityLifeGift = 1;
                int gift;
                if (int.TryParse(e.Message.Data["infinityLife"], out gift)) infinityLifeGift = gift;
                // The gift is applied right away only when user data and the countdown helper
                // exist and the top menu is showing; otherwise it stays in infinityLifeGift.
                if (GameUIManager.UserData != null && LifeCountdownHelper.instance != null
                && GameUIManager.instance.menuTop.state == UIAnimation.State.IsShow)
                {
                    // The gift is multiplied by 60 before use, so a gift of 3 passes 180.
                    LifeCountdownHelper.InfiniteLife(infinityLifeGift * 60, true);
                    // Reset so the same gift isn't applied again.
                    infinityLifeGift = 0;
                }
            }

            if (e.Message.Data.ContainsKey("openUrl"))
            {
                string openUrl = e.Message.Data["openUrl"];
                if (!string.IsNullOrEmpty(openUrl))
                {
                    // An empty value is ignored; any other value is handed to Application.OpenURL.
                    Application.OpenURL(openUrl);
                }
            }
        }
    }

    /// <summary>
    /// Filled by other code before Initialize runs with initRemote true; while it is empty, no
    /// remote defaults are set.
    /// </summary>
    public static Dictionary<string, object> defaultRemoteConfig = new Dictionary<string, object>();
}
