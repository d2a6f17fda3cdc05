// Stand-in for Unity's runtime services: Time, Debug, Input, Application, Resources, SceneManager,
// PlayerPrefs (kept in a JSON file, path from UNITY_PLAYERPREFS), JsonUtility and Analytics (logs
// the event). Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled time since the start; timeScale 0 stops it.</summary>
        public static float time { get { return (float)Engine.time; } }

        public static float unscaledTime { get { return (float)Engine.unscaledTime; } }

        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }

        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public static class Input
    {
        /// <summary>The pointer position in pixels; the host sets it.</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>No stick or keyboard is attached to the stand-in: every axis rests at 0.</summary>
        public static float GetAxis(string axisName) { return 0f; }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
    }

    public static class Resources
    {
        /// <summary>The asset that the host registered at that path, or null.</summary>
        public static Object Load(string path)
        {
            return Engine.resources.TryGetValue(path, out Object asset) ? asset : null;
        }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store;
        static string loadedFrom;

        static string FilePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PlayerPrefs.json");
            }
        }

        static Store Prefs
        {
            get
            {
                if (store == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    store = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(loadedFrom), JsonUtility.Options) : new Store();
                }
                return store;
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedFrom)));
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(store, JsonUtility.Options));
        }

        public static int GetInt(string key, int defaultValue = 0) { return Prefs.ints.TryGetValue(key, out int v) ? v : defaultValue; }

        public static string GetString(string key, string defaultValue = "") { return Prefs.strings.TryGetValue(key, out string v) ? v : defaultValue; }

        public static void SetInt(string key, int value)
        {
            Prefs.ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Prefs.strings[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            store = new Store();
            loadedFrom = FilePath;
            Save();
        }
    }

    public static class JsonUtility
    {
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>The public fields of the object, as JSON.</summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), Options); }

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, Options); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame: the old scene is cleared, then the host's builder for the name runs.</summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>A plain stand-in for the analytics service: it logs the event and its data.</summary>
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, object> pair in eventData) pairs.Add(pair.Key + ": " + pair.Value);
            Debug.Log("Analytics event " + customEventName + " {" + string.Join(", ", pairs) + "}");
        }
    }
}
