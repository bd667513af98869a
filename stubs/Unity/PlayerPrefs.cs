// Stand-in for Unity's UnityEngine.PlayerPrefs: int, float and string values kept in memory and saved to playerprefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Read lazily from the file on first access, and again whenever Application.persistentDataPath
    /// has changed since; written by Save only.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";
        /// <summary>
        /// The lock lets any thread make these calls, whereas Unity's PlayerPrefs throws when
        /// called off the main thread.
        /// </summary>
        private static readonly object Gate = new object();
        private static Dictionary<string, object> values;
        private static string loadedFrom;

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value = Get(key);
            return value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object value = Get(key);
            return value is float ? (float)value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object value = Get(key);
            return value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static bool HasKey(string key)
        {
            return Get(key) != null;
        }

        public static void DeleteAll()
        {
            lock (Gate)
            {
                Values().Clear();
            }
        }

        /// <summary>Writes every value to the file, creating its folder when needed.</summary>
        public static void Save()
        {
            lock (Gate)
            {
                JObject json = new JObject();
                foreach (KeyValuePair<string, object> pair in Values())
                {
                    json[pair.Key] = new JValue(pair.Value);
                }
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(FilePath(), json.ToString(Formatting.Indented));
            }
        }

        /// <summary>Drops the values in memory, so the next access reads the file: a fresh start of the app.</summary>
        internal static void Reload()
        {
            lock (Gate)
            {
                // Values not yet saved are lost here, whereas Unity writes PlayerPrefs to disk by
                // itself when the application quits.
                values = null;
            }
        }

        private static object Get(string key)
        {
            lock (Gate)
            {
                object value;
                return Values().TryGetValue(key, out value) ? value : null;
            }
        }

        private static void Set(string key, object value)
        {
            lock (Gate)
            {
                Values()[key] = value;
            }
        }

        private static string FilePath()
        {
            return Path.Combine(Application.persistentDataPath, FileName);
        }

        /// <summary>The values in memory, read from the file first when needed (call inside the lock).</summary>
        private static Dictionary<string, object> Values()
        {
            // Unlike Unity, a change of Application.persistentDataPath makes the next access drop
            // these values and read that folder's file instead.
            if (values != null && loadedFrom == Application.persistentDataPath)
            {
                return values;
            }
            values = new Dictionary<string, object>();
            loadedFrom = Application.persistentDataPath;
            if (!File.Exists(FilePath()))
            {
                return values;
            }
            JObject json;
            try
            {
                JsonTextReader reader = new JsonTextReader(new StringReader(File.ReadAllText(FilePath())));
                reader.DateParseHandling = DateParseHandling.None;
                json = JObject.Load(reader);
            }
            catch (JsonException e)
            {
                Debug.LogWarning("PlayerPrefs: " + FilePath() + " is unreadable and was ignored: " + e.Message);
                return values;
            }
            foreach (JProperty property in json.Properties())
            {
                switch (property.Value.Type)
                {
                    case JTokenType.Integer:
                        values[property.Name] = (int)property.Value;
                        break;
                    case JTokenType.Float:
                        values[property.Name] = (float)property.Value;
                        break;
                    case JTokenType.String:
                        values[property.Name] = (string)property.Value;
                        break;
                }
            }
            return values;
        }
    }
}
