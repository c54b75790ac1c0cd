// Stand-in for the Unity engine (not Unity's code): time, input, screen, device, application, logging, resources and layers.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_time;
        internal static float s_deltaTime;
        internal static int s_frameCount;

        public static float time
        {
            get { return s_time; }
        }

        public static float deltaTime
        {
            get { return s_deltaTime; }
        }

        public static int frameCount
        {
            get { return s_frameCount; }
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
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
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // 输入的状态由宿主（EngineHost）在每帧之前写入
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        internal static readonly bool[] s_mouseHeld = new bool[3];
        internal static readonly bool[] s_mouseDown = new bool[3];
        internal static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        internal static Touch[] s_touches = new Touch[0];
        internal static Vector3 s_mousePosition;

        public static bool GetKey(KeyCode key)
        {
            return s_held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_down.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return s_mouseHeld[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_mouseDown[button];
        }

        public static float GetAxis(string axisName)
        {
            float v;
            // An axis the host never set reads as 0 here, while Unity throws an ArgumentException
            // for an axis that is missing from the input settings.
            return s_axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static Vector3 mousePosition
        {
            get { return s_mousePosition; }
        }

        public static int touchCount
        {
            get { return s_touches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])s_touches.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            return s_touches[index];
        }
    }

    public enum CursorMode
    {
        Auto,
        ForceSoftware
    }

    public static class SleepTimeout
    {
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        internal static int s_width = 1280;
        internal static int s_height = 720;

        public static int width
        {
            get { return s_width; }
        }

        public static int height
        {
            get { return s_height; }
        }

        /// <summary>
        /// Only stores the value, while in Unity setting it changes how soon the device screen
        /// dims.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        // 由本机名与用户名得出，同一台机器上不变
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static bool s_quitRequested;
        internal static string s_dataRoot = AppContext.BaseDirectory;

        public static void Quit()
        {
            // Only raises a flag for the host to read, while Unity's Quit shuts the running player
            // down.
            s_quitRequested = true;
        }

        public static string persistentDataPath
        {
            // Rooted at the host's data folder rather than at the per-user folder that Unity picks
            // for each platform.
            get { return Path.Combine(s_dataRoot, "PersistentData"); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static NetworkReachability internetReachability
        {
            // Never reports the carrier data network, unlike Unity; any available network counts
            // as a local area network.
            get { return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceived != null)
            {
                logMessageReceived(condition, stackTrace, type);
            }
        }
    }

    // 写到控制台并交给 Application.logMessageReceived；处理函数里再打的日志不会再次交给处理函数
    public static class Debug
    {
        static bool s_inHandler;

        public static void Log(object message)
        {
            Write(message == null ? "Null" : message.ToString(), LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Write(message == null ? "Null" : message.ToString(), LogType.Warning);
        }

        public static void LogError(object message)
        {
            Write(message == null ? "Null" : message.ToString(), LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Write(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace, LogType.Exception);
        }

        static void Write(string message, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            if (s_inHandler)
            {
                return;
            }
            s_inHandler = true;
            try
            {
                Application.RaiseLog(message, new System.Diagnostics.StackTrace(2, false).ToString(), type);
            }
            finally
            {
                s_inHandler = false;
            }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        // 资源由宿主登记；同一路径只构建一次
        public static Object Load(string path)
        {
            Object asset;
            if (s_loaded.TryGetValue(path, out asset) && asset != null)
            {
                return asset;
            }
            Func<Object> build;
            if (!EngineHost.s_assets.TryGetValue(path, out build))
            {
                return null;
            }
            PlayerLoop.BeginBuild(true);
            try
            {
                asset = build();
            }
            finally
            {
                PlayerLoop.EndBuild();
            }
            s_loaded[path] = asset;
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Finishes at once without unloading anything, while Unity frees unreferenced assets
            // in the background.
            return new AsyncOperation { m_progress = 1f, m_isDone = true };
        }

        internal static void Reset()
        {
            s_loaded.Clear();
        }
    }

    public struct LayerMask
    {
        internal static readonly string[] s_names = new string[32];

        static LayerMask()
        {
            s_names[0] = "Default";
            s_names[1] = "TransparentFX";
            s_names[2] = "Ignore Raycast";
            s_names[4] = "Water";
            s_names[5] = "UI";
        }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(s_names, layerName);
        }
    }
}
