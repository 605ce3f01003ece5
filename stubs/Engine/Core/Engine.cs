// Stand-in for Unity's engine services: Time, Debug, Application, Screen, AsyncOperation and the field attributes.
using System;
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Player.FrameTime;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        private static readonly object gate = new object();

        public static bool isDebugBuild => false;

        public static void Log(object message) => Write("log", message);
        public static void LogWarning(object message) => Write("warning", message);
        public static void LogError(object message) => Write("error", message);

        private static void Write(string kind, object message)
        {
            // Line breaks become spaces so that each message takes one output line. Unity keeps
            // them in the logged text.
            string text = (message == null ? "Null" : message.ToString()).Replace("\r\n", " ").Replace('\n', ' ');
            lock (gate)
            {
                Player.LogOut.WriteLine(kind + ": " + text);
            }
        }
    }

    public enum ThreadPriority
    {
        Low = 0,
        Normal = 2
    }

    public static class Application
    {
        public static bool isEditor => false;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
        public static string version { get; set; } = "1.0.0";
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            Player.OpenedUrls.Add(url);
            Player.Out.WriteLine("open url: " + url);
        }

        internal static void Reset()
        {
            backgroundLoadingPriority = ThreadPriority.Normal;
            version = "1.0.0";
            targetFrameRate = -1;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        /// <summary>
        /// The fullscreen argument is ignored here, unlike Unity, which applies it.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void Reset()
        {
            width = 1280;
            height = 720;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }
}
