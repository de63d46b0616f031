// Unity engine stand-in: the player's surroundings. Paths and screen size come from settings (environment variables
// UNITY_STREAMING_ASSETS, UNITY_PERSISTENT_DATA, UNITY_SCREEN as "1280x720"), with defaults beside the program.
// The browser page (ExternalCall, ExternalEval, OpenURL) and the Android device are plain stand-ins that log each call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void Raise(string condition, LogType type)
        {
            LogCallback handler = logMessageReceived;
            // The stack trace is always empty in this stub, whereas Unity can pass the message's
            // stack trace.
            if (handler != null) handler(condition, "", type);
        }

        private static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public static string streamingAssetsPath
        {
            get { return Setting("UNITY_STREAMING_ASSETS", Path.Combine(AppContext.BaseDirectory, "StreamingAssets")); }
        }

        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Setting("UNITY_PERSISTENT_DATA", Path.Combine(AppContext.BaseDirectory, "PersistentData"))).FullName; }
        }

        public static NetworkReachability internetReachability
        {
            // Any available network counts as a local area network here, so
            // ReachableViaCarrierDataNetwork is never returned, unlike on a Unity phone build.
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static void ExternalCall(string functionName, params object[] args)
        {
            Debug.Log("Application.ExternalCall " + functionName + "(" + string.Join(", ", args) + ")");
        }

        public static void ExternalEval(string script)
        {
            Debug.Log("Application.ExternalEval " + script);
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        internal static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(text);
            Application.Raise(text, type);
        }
    }

    // Kept as JSON in a file under Application.persistentDataPath.
    public static class PlayerPrefs
    {
        private static readonly object fileLock = new object();

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
        }

        private static void Change(Action<Dictionary<string, string>> change)
        {
            lock (fileLock)
            {
                Dictionary<string, string> prefs = Read();
                change(prefs);
                File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
            }
        }

        public static bool HasKey(string key)
        {
            lock (fileLock) return Read().ContainsKey(key);
        }

        public static string GetString(string key)
        {
            string value;
            lock (fileLock) return Read().TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Change(prefs => prefs[key] = value);
        }

        public static void DeleteKey(string key)
        {
            Change(prefs => prefs.Remove(key));
        }

        // Every change is written at once, so there is nothing left to save.
        public static void Save()
        {
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }

        public static string deviceUniqueIdentifier
        {
            get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        private static int[] Size
        {
            get
            {
                string value = Environment.GetEnvironmentVariable("UNITY_SCREEN");
                return (string.IsNullOrEmpty(value) ? "1280x720" : value).Split('x').Select(int.Parse).ToArray();
            }
        }

        public static int width
        {
            get { return Size[0]; }
        }

        public static int height
        {
            get { return Size[1]; }
        }

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height }; }
        }
    }

    // The Android device can't be had: each Java call is logged with its arguments.
    public class AndroidJavaObject
    {
        private readonly string javaName;

        internal AndroidJavaObject(string javaName)
        {
            this.javaName = javaName;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject " + javaName + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            // No Java field is read: this returns a new logging object named after the field,
            // where Unity returns the static field's value.
            return (T)new AndroidJavaObject(fieldName);
        }
    }
}
