// Stand-in for the Unity engine (UnityEngine): Time, Debug, Application, Screen, SleepTimeout and RuntimePlatform.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_UnscaledTime;
        static float s_TimeScale = 1f;

        public static float time => (float)s_Time;
        public static float unscaledTime => (float)s_UnscaledTime;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float timeScale { get => s_TimeScale; set => s_TimeScale = Math.Max(0f, value); }

        internal static void Advance()
        {
            frameCount++;
            // Each frame lasts the fixed EngineLoop.FrameTime, unlike Unity, where deltaTime
            // follows the measured length of each frame.
            unscaledDeltaTime = EngineLoop.FrameTime;
            deltaTime = EngineLoop.FrameTime * s_TimeScale;
            s_Time += deltaTime;
            s_UnscaledTime += EngineLoop.FrameTime;
        }

        static double s_FixedAccum;

        // Fixed steps due this frame: as in Unity, one per fixedDeltaTime of scaled time (none while timeScale is 0).
        internal static int FixedSteps()
        {
            s_FixedAccum += deltaTime;
            int n = (int)Math.Floor((s_FixedAccum + 1e-6) / fixedDeltaTime);
            s_FixedAccum = Math.Max(0, s_FixedAccum - n * fixedDeltaTime);
            return n;
        }

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = 0;
            s_TimeScale = 1f; deltaTime = unscaledDeltaTime = 0f; frameCount = 0; fixedDeltaTime = 0.02f; s_FixedAccum = 0;
        }
    }

    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            string s = message == null ? "Null" : message.ToString();
            // Line breaks become spaces, unlike Unity's console, which keeps a message on several
            // lines.
            Console.Out.WriteLine(prefix + s.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' '));
        }

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception e)
        {
            string where = "";
            if (e?.StackTrace != null)
            {
                // At most four stack frames are kept, joined on one line, while Unity logs the
                // full stack trace.
                var frames = e.StackTrace.Split('\n');
                where = " " + string.Join(" <- ", Array.ConvertAll(frames.Length > 4 ? frames[..4] : frames, f => f.Trim()));
            }
            Write("Exception: ", $"{e?.GetType().Name}: {e?.Message}{where}");
        }
    }

    public enum RuntimePlatform
    {
        Android = 11,
    }

    public static class Application
    {
        // The save folder: env GAME_SAVE_DIR, else "save" under the current directory.
        internal static string SaveDir
        {
            get
            {
                string d = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                return Path.GetFullPath(string.IsNullOrEmpty(d) ? Path.Combine(Directory.GetCurrentDirectory(), "save") : d);
            }
        }

        public static string persistentDataPath { get { string d = SaveDir; Directory.CreateDirectory(d); return d; } }
        public static string dataPath => Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static bool isEditor => Environment.GetEnvironmentVariable("GAME_EDITOR") == "1";
        /// <summary>
        /// These are fixed values, while Unity gives false here in edit mode and reports the
        /// platform it actually runs on.
        /// </summary>
        public static bool isPlaying => true;
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>
        /// This only prints the address, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);
        public static void Quit() => EngineLoop.QuitRequested = true;
    }

    public static class Screen
    {
        /// <summary>
        /// These sizes can be set here, while Unity's Screen.width and height are read-only and
        /// come from the device.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 420f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
