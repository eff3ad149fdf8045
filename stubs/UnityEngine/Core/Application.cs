// Stand-in for UnityEngine (Unity engine core): Application, RuntimePlatform, Screen, Debug, LogType, SystemInfo, Resources.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>Platforms a player runs on.</summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    /// <summary>Kinds of console messages.</summary>
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    /// <summary>The running player: an Android build, not the editor.</summary>
    public static class Application
    {
        /// <summary>Called with each message the console gets.</summary>
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string dataPath_;

        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>The folder from the WELBEVEL_DATA environment variable, or one under the temp folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath_ == null)
                {
                    string env = Environment.GetEnvironmentVariable("WELBEVEL_DATA");
                    dataPath_ = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "WelbeVel") : env;
                    Directory.CreateDirectory(dataPath_);
                }
                return dataPath_;
            }
        }

        /// <summary>Closes the player as Unity does: every live script gets OnApplicationQuit.</summary>
        public static void Quit()
        {
            EngineLoop.BroadcastApplication("OnApplicationQuit", null);
        }

        internal static void RaiseLog(string message, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(message, stackTrace, type);
            }
        }
    }

    /// <summary>The screen: a landscape phone of 1280x720 unless SetResolution changes it.</summary>
    public static class Screen
    {
        public static int width { get; private set; } = 1280;

        public static int height { get; private set; } = 720;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void ResetAll()
        {
            width = 1280;
            height = 720;
        }
    }

    /// <summary>The console: messages go to standard output and to Application.logMessageReceived.</summary>
    public static class Debug
    {

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : "[" + type + "] ";
            Console.WriteLine(prefix + text);
            Application.RaiseLog(text, "", type);
        }

        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        public static void Log(object message, Object context)
        {
            Write(LogType.Log, message);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, message);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, message);
        }

        public static void LogException(Exception exception)
        {
            string text = exception.GetType().Name + ": " + exception.Message;
            Console.WriteLine("[Exception] " + text + Environment.NewLine + exception.StackTrace);
            Application.RaiseLog(text, exception.StackTrace ?? "", LogType.Exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true)
        {
        }
    }

    /// <summary>Facts about the device.</summary>
    public static class SystemInfo
    {
        private static string deviceId;

        /// <summary>A stable id for this machine (a hash of its name), as Android gives one per device.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (deviceId == null)
                {
                    byte[] hash = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes("WelbeVel:" + Environment.MachineName));
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < 16; i++)
                    {
                        sb.Append(hash[i].ToString("x2"));
                    }
                    deviceId = sb.ToString();
                }
                return deviceId;
            }
        }
    }

    /// <summary>Loaded assets; there are no asset files here: a host registers what the Resources folders hold.</summary>
    public static class Resources
    {
        private static readonly System.Collections.Generic.Dictionary<string, Object> assets = new System.Collections.Generic.Dictionary<string, Object>();

        /// <summary>The asset at that path of the Resources folders, or null when there is none of that type.</summary>
        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            return assets.TryGetValue(path, out asset) ? asset as T : null;
        }

        internal static void Register(string path, Object asset)
        {
            assets[path] = asset;
        }

        internal static void ResetAll()
        {
            assets.Clear();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
