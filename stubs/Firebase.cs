// Stand-in for the Firebase Unity SDK, a service that can't be had here: a small working
// replacement with only the members the game's scripts call. What the service would receive is
// printed one line a call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    /// <summary>
    /// Carries no error code here, unlike the SDK's FirebaseException, which has an ErrorCode
    /// property.
    /// </summary>
    public class FirebaseException : Exception
    {
    }

    public static class FirebaseApp
    {
        // A desktop has no Play services to fix, so the dependencies are available unless a test
        // sets the error that the check fails with.
        public static Exception dependencyError;

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            if (dependencyError != null)
                return Task.FromException<DependencyStatus>(dependencyError);
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal string text;

        public Parameter(string name, string value)
        {
            text = name + "=\"" + value + "\"";
        }

        public Parameter(string name, long value)
        {
            text = name + "=" + value.ToString(CultureInfo.InvariantCulture);
        }

        public Parameter(string name, double value)
        {
            text = name + "=" + value.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class FirebaseAnalytics
    {
        static bool collectionEnabled = true;

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            collectionEnabled = enabled;
        }

        /// <summary>
        /// Prints any name as given; Firebase Analytics itself rejects event names that are too
        /// long or break its naming rules, which this stub does not check.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            if (collectionEnabled)
                Console.WriteLine(string.Join(" ", new[] { "[FirebaseAnalytics] LogEvent", name }.Concat(parameters.Select(x => x.text))));
        }

        public static void SetUserProperty(string name, string property)
        {
            if (collectionEnabled)
                Console.WriteLine("[FirebaseAnalytics] SetUserProperty " + name + "=" + property);
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            if (collectionEnabled)
                Console.WriteLine("[FirebaseAnalytics] SetCurrentScreen " + screenName + " " + screenClass);
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessage
    {
        public IDictionary<string, string> Data { get; set; }
    }

    public class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; set; }
    }

    public static class FirebaseMessaging
    {
        // This device's registration token, made once a run.
        static readonly string token = Guid.NewGuid().ToString("N");

        /// <summary>
        /// A handler added here is called at once, during the subscription, and removing one does
        /// nothing; in the SDK the event fires when a token arrives and removal unsubscribes.
        /// </summary>
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add { value(null, new TokenReceivedEventArgs { Token = token }); }
            remove { }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        // The messaging server's part: hands a message to every listener.
        public static void Deliver(FirebaseMessage message)
        {
            if (MessageReceived != null)
                MessageReceived(null, new MessageReceivedEventArgs { Message = message });
        }
    }
}

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus
    {
        Success,
        Failure,
        Pending
    }

    public enum FetchFailureReason
    {
        Error,
        Throttled
    }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; }
        public FetchFailureReason LastFetchFailureReason { get; internal set; }
        public DateTime FetchTime { get; internal set; }
        public DateTime ThrottledEndTime { get; internal set; }
    }

    public class ConfigSettings
    {
        public bool IsDeveloperMode { get; set; }
    }

    public class ConfigValue
    {
        public string StringValue { get; internal set; }

        public long LongValue
        {
            get { long value; return long.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0; }
        }

        public double DoubleValue
        {
            get { double value; return double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0; }
        }
    }

    public static class FirebaseRemoteConfig
    {
        static Dictionary<string, string> defaults = new Dictionary<string, string>();
        static Dictionary<string, string> fetched = new Dictionary<string, string>();
        static Dictionary<string, string> active = new Dictionary<string, string>();

        public static ConfigSettings Settings { get; } = new ConfigSettings();
        public static ConfigInfo Info { get; private set; } = new ConfigInfo { LastFetchStatus = LastFetchStatus.Pending };

        public static IEnumerable<string> Keys
        {
            get { return defaults.Keys.Union(active.Keys); }
        }

        public static void SetDefaults(IDictionary<string, object> defaultValues)
        {
            defaults = defaultValues.ToDictionary(x => x.Key, x => Convert.ToString(x.Value, CultureInfo.InvariantCulture));
        }

        // Fetches the JSON object in the file that FIREBASE_REMOTE_CONFIG names.
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            try
            {
                // cacheExpiration and Settings.IsDeveloperMode are ignored and the file is read
                // before the task is returned, so the returned task is already complete; the SDK
                // fetches from the Remote Config server and honours the cache expiration.
                string path = Environment.GetEnvironmentVariable("FIREBASE_REMOTE_CONFIG");
                using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(path)))
                    fetched = json.RootElement.EnumerateObject().ToDictionary(x => x.Name,
                        x => x.Value.ValueKind == JsonValueKind.String ? x.Value.GetString() : x.Value.GetRawText());
                Info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Success, FetchTime = DateTime.Now };
            }
            catch (Exception)
            {
                Info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Failure, LastFetchFailureReason = FetchFailureReason.Error };
            }
            return Task.CompletedTask;
        }

        public static void ActivateFetched()
        {
            active = fetched;
        }

        public static ConfigValue GetValue(string key)
        {
            string value;
            if (!active.TryGetValue(key, out value) && !defaults.TryGetValue(key, out value))
                value = string.Empty;
            return new ConfigValue { StringValue = value };
        }
    }
}
