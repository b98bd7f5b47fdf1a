// Stands in for the Unity engine (UnityEngine): Application, Debug and PlayerPrefs (a JSON file in the data folder).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        static string _persistentDataPath;

        // Default: env GAME_DATA_DIR, else ./data.
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    _persistentDataPath = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "data" : dir);
                }
                return _persistentDataPath;
            }
            // Unlike Unity, where this path is read-only and chosen by the engine, it can be set
            // here, and the value is made absolute.
            set { _persistentDataPath = Path.GetFullPath(value); }
        }

        public static RuntimePlatform platform
        {
            // This is always LinuxPlayer, whatever the machine, while Unity reports the platform
            // that is actually running.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static string version
        {
            // This is a fixed "1.0", while Unity returns the version set in the player settings.
            get { return "1.0"; }
        }

        // The frame ends, then OnApplicationQuit is sent (see EngineLoop).
        public static void Quit()
        {
            EngineLoop.quitCalled = true;
        }

        public static void OpenURL(string url)
        {
            // This only prints the URL, while Unity opens it in the browser or in an app that
            // handles it.
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            string trace = exception.StackTrace ?? "";
            int end = trace.IndexOf('\n');
            Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + " " + (end < 0 ? trace : trace.Substring(0, end)).Trim());
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> _values;
        static string _loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null || _loadedFrom != FilePath)
                {
                    _loadedFrom = FilePath;
                    _values = new Dictionary<string, object>();
                    if (File.Exists(_loadedFrom))
                    {
                        foreach (KeyValuePair<string, JToken> pair in JObject.Parse(File.ReadAllText(_loadedFrom)))
                        {
                            JTokenType type = pair.Value.Type;
                            _values[pair.Key] = type == JTokenType.Integer ? (object)(int)pair.Value : type == JTokenType.Float ? (object)(float)pair.Value : (string)pair.Value;
                        }
                    }
                }
                return _values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Each change rewrites the whole file at once, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or quit.
            Write();
        }

        static void Write()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, defaultValue);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Write();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }
    }
}
