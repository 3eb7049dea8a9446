// Stand-in for UnityEngine.Time / Random / Debug / Application / Screen / Input and their enums (Unity engine): frame clock, seeded random, logging, host settings.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Unscaled;
        internal static int s_Frame;
        static float s_Delta = EngineHost.FrameTime, s_Scale = 1;
        public static float time => (float)s_Time;
        public static float unscaledTime => (float)s_Unscaled;
        public static float deltaTime => s_Delta;
        public static float unscaledDeltaTime => EngineHost.FrameTime;
        public static int frameCount => s_Frame;
        public static float timeScale { get => s_Scale; set => s_Scale = value; }

        internal static void BeginFrame()
        {
            s_Frame++;
            // The delta here is always the fixed 1/60 s step times timeScale, whereas Unity
            // measures the real duration of each frame.
            s_Delta = EngineHost.FrameTime * s_Scale;
            s_Time += s_Delta;
            s_Unscaled += EngineHost.FrameTime;
        }
        internal static void Reset() { s_Time = s_Unscaled = 0; s_Frame = 0; s_Scale = 1; s_Delta = EngineHost.FrameTime; }
    }

    public static class Random
    {
        static System.Random s_Rng = new System.Random(0);
        public static void InitState(int seed) => s_Rng = new System.Random(seed);
        public static float value => s_Rng.Next(0x1000001) / (float)0x1000000;
        public static int Range(int min, int max) => max > min ? s_Rng.Next(min, max) : min;
        public static float Range(float min, float max) => min + (max - min) * value;
    }

    public static class Debug
    {
        public static bool isDebugBuild => EngineHost.DebugBuild;
        public static void Log(object message) => EngineHost.Write(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogError(object message) => EngineHost.Write("Error: " + (message ?? "Null"));
        public static void LogException(Exception exception) => EngineHost.Write("Exception: " + exception);
    }

    public static class Application
    {
        public static bool isEditor => false;
        public static string identifier => "com.example.bitgame";     // a placeholder application id
        public static SystemLanguage systemLanguage => EngineHost.SystemLanguage;
        /// <summary>
        /// This stub always reports a local network connection, while Unity reports the device's
        /// actual reachability.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() { EngineHost.QuitRequested = true; PlayerPrefs.Save(); }
        /// <summary>
        /// This stub only logs the link, while Unity opens it in the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Screen
    {
        public static int width => EngineHost.ScreenWidth;
        public static int height => EngineHost.ScreenHeight;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool GetKeyDown(KeyCode key) => EngineHost.s_KeysDown.Contains(key);
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Home = 278, Menu = 319 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23,
        Portuguese = 28, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }
}
