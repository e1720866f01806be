// Stand-in for the Unity engine's Application, Screen and SleepTimeout (not the real engine):
// platform and persistentDataPath are settings of the host; OpenURL and Quit print a line
// (Quit also sets Engine.QuitRequested); the rest hold their values.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
    }

    public static class Application
    {
        static string s_DataPath;
        /// <summary>Settable by the host (Unity's is read-only). Default LinuxPlayer.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>Settable by the host (Unity's is read-only). Default: a folder under the temp dir, created on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_DataPath is null) s_DataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");
                Directory.CreateDirectory(s_DataPath);
                return s_DataPath;
            }
            set => s_DataPath = value;
        }
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL: " + url);
        public static void Quit() { Console.WriteLine("Application.Quit"); Engine.QuitRequested = true; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}
