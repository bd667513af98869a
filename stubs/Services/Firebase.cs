// Stand-in for the Firebase Unity SDK (Firebase.FirebaseApp, Firebase.Analytics.FirebaseAnalytics, Firebase.RemoteConfig.FirebaseRemoteConfig): no servers; events and user properties are kept and logged, remote values come from a JSON file on this machine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public static class FirebaseApp
    {
        // Every dependency is present here.
        public static DependencyStatus CheckDependencies()
        {
            return DependencyStatus.Available;
        }

        public static Task<DependencyStatus> FixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    /// <summary>
    /// Keeps what would be sent, in order: LoggedEvents holds "name" for an event without a
    /// parameter and "name parameter=value" for one with a parameter; UserProperties holds the
    /// last value of each user property. Each is also printed with Debug.Log. Calls may come from
    /// another thread: they lock the collection itself, and a reader that may race them can do so
    /// too (lock (FirebaseAnalytics.LoggedEvents) { ... }).
    /// </summary>
    public static class FirebaseAnalytics
    {
        public const string EventEarnVirtualCurrency = "earn_virtual_currency";
        public const string EventGenerateLead = "generate_lead";
        public const string EventLevelUp = "level_up";
        public const string EventPostScore = "post_score";
        public const string EventPurchaseRefund = "purchase_refund";
        public const string EventSelectContent = "select_content";

        public const string ParameterContentType = "content_type";
        public const string ParameterItemName = "item_name";
        public const string ParameterLevel = "level";
        public const string ParameterScore = "score";
        public const string ParameterValue = "value";

        public static readonly List<string> LoggedEvents = new List<string>();
        public static readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();

        private static readonly object Gate = new object();
        private static bool _collectionEnabled;
        private static string _userId;

        public static bool CollectionEnabled
        {
            get { lock (Gate) { return _collectionEnabled; } }
        }

        public static string UserId
        {
            get { lock (Gate) { return _userId; } }
        }

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            lock (Gate)
            {
                _collectionEnabled = enabled;
            }
            Debug.Log("Analytics collection enabled: " + enabled);
        }

        public static void SetUserId(string userId)
        {
            lock (Gate)
            {
                _userId = userId;
            }
            Debug.Log("Analytics user id: " + userId);
        }

        public static void SetUserProperty(string name, string property)
        {
            lock (UserProperties)
            {
                UserProperties[name] = property;
            }
            Debug.Log("Analytics user property: " + name + " = " + property);
        }

        public static void LogEvent(string name)
        {
            Record(name);
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            Record(name + " " + parameterName + "=" + parameterValue.ToString(CultureInfo.InvariantCulture));
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Record(name + " " + parameterName + "=" + parameterValue);
        }

        /// <summary>
        /// For the host and tests: forgets every event, user property, the user id and the
        /// collection flag.
        /// </summary>
        public static void Reset()
        {
            lock (LoggedEvents)
            {
                LoggedEvents.Clear();
            }
            lock (UserProperties)
            {
                UserProperties.Clear();
            }
            lock (Gate)
            {
                _collectionEnabled = false;
                _userId = null;
            }
        }

        private static void Record(string entry)
        {
            lock (LoggedEvents)
            {
                LoggedEvents.Add(entry);
            }
            Debug.Log("Analytics event: " + entry);
        }
    }
}

namespace Firebase.RemoteConfig
{
    /// <summary>
    /// One remote value, kept as text as Firebase keeps it. An unknown key gives 0 and "".
    /// </summary>
    public struct ConfigValue
    {
        private readonly string _value;

        internal ConfigValue(string value)
        {
            _value = value;
        }

        public string StringValue
        {
            get { return _value ?? ""; }
        }

        public long LongValue
        {
            get
            {
                long whole;
                if (long.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
                {
                    return whole;
                }
                double number;
                if (double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    return (long)number;
                }
                return 0;
            }
        }
    }

    /// <summary>
    /// The remote server is a JSON object file on this machine, named by ConfigFilePath (by default
    /// remote-config.json in Application.persistentDataPath, resolved at fetch time). FetchAsync
    /// reads it (no file, nothing fetched); ActivateFetched makes what was fetched active; active
    /// values win over the defaults. A string value is taken as it is, any other value (number,
    /// bool, object, array) as its JSON text. Calls may come from another thread: the state is
    /// locked.
    /// </summary>
    public static class FirebaseRemoteConfig
    {
        private static readonly object Gate = new object();
        private static Dictionary<string, string> _defaults = new Dictionary<string, string>();
        private static Dictionary<string, string> _fetched;
        private static Dictionary<string, string> _active = new Dictionary<string, string>();
        private static string _configFilePath;

        public static string ConfigFilePath
        {
            get
            {
                lock (Gate)
                {
                    if (_configFilePath != null)
                    {
                        return _configFilePath;
                    }
                }
                return Path.Combine(Application.persistentDataPath, "remote-config.json");
            }
            set
            {
                lock (Gate)
                {
                    _configFilePath = value;
                }
            }
        }

        public static void SetDefaults(IDictionary<string, object> defaults)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (KeyValuePair<string, object> pair in defaults)
            {
                values[pair.Key] = ToText(pair.Value);
            }
            lock (Gate)
            {
                _defaults = values;
            }
        }

        public static Task FetchAsync()
        {
            string path = ConfigFilePath;
            if (!File.Exists(path))
            {
                Debug.Log("Remote config: no file at " + path + ", nothing fetched");
                return Task.CompletedTask;
            }

            Dictionary<string, string> values = new Dictionary<string, string>();
            try
            {
                JsonSerializerSettings settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
                JObject root = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(path), settings);
                if (root == null)
                {
                    throw new JsonException("the file holds no JSON object");
                }
                foreach (KeyValuePair<string, JToken> pair in root)
                {
                    values[pair.Key] = pair.Value.Type == JTokenType.String
                        ? (string)pair.Value
                        : pair.Value.ToString(Formatting.None);
                }
            }
            catch (Exception e) when (e is JsonException || e is IOException || e is InvalidCastException)
            {
                Debug.LogWarning("Remote config: could not read " + path + ": " + e.Message);
                return Task.CompletedTask;
            }

            lock (Gate)
            {
                _fetched = values;
            }
            Debug.Log("Remote config: fetched " + values.Count + " values from " + path);
            return Task.CompletedTask;
        }

        /// <summary>
        /// True when fetched values were waiting and are now active.
        /// </summary>
        public static bool ActivateFetched()
        {
            lock (Gate)
            {
                if (_fetched == null)
                {
                    return false;
                }
                _active = _fetched;
                _fetched = null;
                return true;
            }
        }

        public static ConfigValue GetValue(string key)
        {
            lock (Gate)
            {
                string value;
                if (_active.TryGetValue(key, out value) || _defaults.TryGetValue(key, out value))
                {
                    return new ConfigValue(value);
                }
                return new ConfigValue(null);
            }
        }

        /// <summary>
        /// For the host and tests: forgets fetched and active values and ConfigFilePath's setting.
        /// The defaults stay, since RemoteConfig's static constructor sets them once a process.
        /// </summary>
        public static void Reset()
        {
            lock (Gate)
            {
                _fetched = null;
                _active = new Dictionary<string, string>();
                _configFilePath = null;
            }
        }

        private static string ToText(object value)
        {
            if (value == null)
            {
                return "";
            }
            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }
            IFormattable formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }
    }
}
