// Stand-in for Unity's Application: paths (persistentDataPath set by the host), product facts, Quit (ends the host's loop).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-persistent");

        public static event Action quitting;

        /// <summary>Stand-in only: the folder for saves (so runs and tests keep theirs apart).</summary>
        public static void SetPersistentDataPath(string path)
        {
            s_PersistentDataPath = path;
            Directory.CreateDirectory(path);
        }

        public static string persistentDataPath => s_PersistentDataPath;
        public static string dataPath => Directory.GetCurrentDirectory();
        public static bool isPlaying => true;
        public static bool isFocused => true;
        public static string productName { get; set; } = "Game";
        public static string version { get; set; } = "1.0.0";
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static void OpenURL(string url) => Console.Out.WriteLine("[OpenURL] " + url);

        public static void Quit() => Quit(0);
        public static void Quit(int exitCode)
        {
            if (EngineLoop.QuitRequested) return;
            EngineLoop.QuitRequested = true;
            EngineLoop.SendApplicationQuit();
            quitting?.Invoke();
        }
    }
}
