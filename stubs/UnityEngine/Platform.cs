// Stand-in for Unity's platform services: Debug (console, safe from any thread), Application,
// Screen, SystemInfo, Time, Input (mouse buttons pressed by the host's pointer commands),
// PlayerPrefs (kept in a file under persistentDataPath) and JsonUtility (public fields).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly object consoleLock = new object();

        public static void Log(object message)
        {
            lock (consoleLock)
            {
                Console.WriteLine(message);
            }
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static string persistentDataPath
        {
            get { return Engine.PersistentDataPath; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(Engine.ProjectRoot, "StreamingAssets"); }
        }

        public static void Quit()
        {
            Engine.Quit();
        }

        public static void OpenURL(string url)
        {
            // Only writes the address to the console, while Unity opens it with the system's
            // default handler.
            Debug.Log("OpenURL " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable fields here, while Unity reports the real screen size through
        /// read-only properties.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            // Always the same text, not the model of the real device.
            get { return "Stand-in PC"; }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static bool mouseDown;
        internal static bool mouseUp;

        public static int touchCount
        {
            // Always zero, so no touch ever arrives and GetTouch throws for any index.
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 is ever pressed, so any other button reads false.
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        internal static void EndFrame()
        {
            mouseDown = false;
            mouseUp = false;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string loadedFrom;

        static Dictionary<string, string> Prefs
        {
            get
            {
                string file = Path.Combine(Engine.PersistentDataPath, "PlayerPrefs.json");
                if (loadedFrom != file)
                {
                    loadedFrom = file;
                    prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        static string Get(string key, string kind)
        {
            string value;
            return Prefs.TryGetValue(key, out value) && value.StartsWith(kind) ? value.Substring(2) : null;
        }

        static void Set(string key, string value)
        {
            if (value == null)
            {
                Prefs.Remove(key);
            }
            else
            {
                Prefs[key] = value;
            }
            // The whole file is rewritten on each change, where Unity keeps changes in memory
            // until PlayerPrefs.Save or quit.
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(prefs));
        }

        public static int GetInt(string key)
        {
            string v = Get(key, "i:");
            return v == null ? 0 : int.Parse(v);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "i:" + value);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, "f:");
            return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, "s:") ?? defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, "s:" + value);
        }

        public static void DeleteKey(string key)
        {
            Set(key, null);
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>Fills the public fields present in the JSON; a field of a mismatched kind is left as it is.</summary>
        public static T FromJson<T>(string json)
        {
            object obj = Activator.CreateInstance(typeof(T), true);
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                // Only public fields are read and written, while Unity's JsonUtility also handles
                // private fields marked SerializeField.
                foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    JsonElement e;
                    if (doc.RootElement.TryGetProperty(f.Name, out e))
                    {
                        try
                        {
                            f.SetValue(obj, e.Deserialize(f.FieldType, options));
                        }
                        catch (JsonException)
                        {
                        }
                    }
                }
            }
            return (T)obj;
        }

        public static string ToJson(object obj)
        {
            Dictionary<string, object> fields = new Dictionary<string, object>();
            foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                fields[f.Name] = f.GetValue(obj);
            }
            return JsonSerializer.Serialize(fields, options);
        }
    }
}
