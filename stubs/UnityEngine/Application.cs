// Stand-in for the Unity engine's Application, Screen, Time, Debug, SceneManager and
// AsyncOperation: the platform is never Android, logs print to the console marked by type.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer,
        WindowsEditor, Android, LinuxPlayer, WP8Player
    }

    public enum LogType { Error, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every log line, as the engine raises it.</summary>
        public static event LogCallback logMessageReceived;

        /// <summary>
        /// This is a fixed value, unlike Unity's platform, which reports the player or editor
        /// actually running; isPlaying is likewise always true, where Unity gives false in edit
        /// mode.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isPlaying { get { return true; } }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerPrefs.Save();
            Engine.HasQuit = true;
        }

        /// <summary>
        /// This only logs the address; Unity's OpenURL hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

        /// <summary>Loads the scene at the end of the next frame.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var operation = new AsyncOperation { sceneName = name };
            Engine.loads.Add(operation);
            return operation;
        }

        internal static void Log(string message, string stackTrace, LogType type)
        {
            if (logMessageReceived != null) logMessageReceived(message, stackTrace, type);
        }

    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are plain writable fields with fixed values here; Unity's Screen exposes them as
        /// read-only properties read from the display.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static float dpi = 96;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedDeltaTime = 0.02f;

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log, "[log]"); }
        public static void LogWarning(object message) { Write(message, LogType.Warning, "[warning]"); }
        public static void LogError(object message) { Write(message, LogType.Error, "[error]"); }

        public static void LogException(Exception exception)
        {
            string text = exception.GetType().Name + ": " + exception.Message;
            if (Engine.PrintLog) Console.WriteLine("[exception] " + text + Environment.NewLine + exception.StackTrace);
            Application.Log(text, exception.StackTrace, LogType.Exception);
        }

        static void Write(object message, LogType type, string mark)
        {
            string text = message == null ? "Null" : message.ToString();
            if (Engine.PrintLog) Console.WriteLine(mark + " " + text);
            Application.Log(text, string.Empty, type);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }

        /// <summary>Loads at the end of the current frame.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
