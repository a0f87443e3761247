// Stand-in for the Unity engine (UnityEngine): Debug, Application, PlayerPrefs (kept in a file), Screen, SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }

        static void Write(object message, LogType type)
        {
            Console.WriteLine("[{0}] {1}", type, message);
            Application.Received(Convert.ToString(message), type == LogType.Error ? Environment.StackTrace : string.Empty, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        /// <summary>
        /// Fixed values: isEditor is always false and version always "1.0", where Unity reports
        /// whether the editor runs and the project's bundle version.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static string version { get { return "1.0"; } }

        internal static void Received(string condition, string stackTrace, LogType type)
        {
            var handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }
    }

    /// <summary>Kept in a JSON file (FilePath, a setting of the stand-in), so a later start sees what an earlier one wrote.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live in a JSON file that is read on every get and rewritten on every set, unlike
        /// Unity, which keeps them in memory and saves them to a platform store.
        /// </summary>
        public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(Path.GetTempPath(), "scene-playerprefs.json");

        static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Read().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(prefs, Formatting.Indented));
        }

        public static void DeleteAll() { File.Delete(FilePath); }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920, where Unity reports the real screen's.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in device"; } }
        public static string deviceUniqueIdentifier { get { return Environment.GetEnvironmentVariable("DEVICE_ID") ?? "stand-in-device"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }
}
