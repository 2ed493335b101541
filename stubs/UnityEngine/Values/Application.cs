// Stand-in for the engine's Application (version, data folder, quit, log callback).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string dataFolder;

        static Application()
        {
            Host.WorldReset += () => quitRequested = false;
        }

        // The bundle version; the host may set it.
        public static string version { get; set; } = "1.0";

        // Where saves live; the host may set it. The folder is created on first use.
        public static string persistentDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(dataFolder))
                {
                    dataFolder = Path.Combine(Path.GetTempPath(), "engine-stand-in", "persistent");
                }
                Directory.CreateDirectory(dataFolder);
                return dataFolder;
            }
            set
            {
                dataFolder = value;
            }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        // True once Quit was called (cleared when the host starts a new world).
        public static bool quitRequested { get; private set; }

        public static event LogCallback logMessageReceived;

        public static void Quit()
        {
            quitRequested = true;
        }

        internal static void RaiseLog(string text, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(text, string.Empty, type);
            }
        }
    }
}
