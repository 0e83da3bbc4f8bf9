// Stand-in for UnityEngine.Application: the loaded scene's name, the folder for the game's own files and
// the network's reachability.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string s_LoadedLevelName;

        // The folder that PlayerPrefs and persistentDataPath live in: the setting GAME_DATA_DIR, else
        // a folder "data" beside the program. Tests point it at a folder of their own.
        public static string DataFolder = Environment.GetEnvironmentVariable("GAME_DATA_DIR")
            ?? Path.Combine(AppContext.BaseDirectory, "data");

        public static bool isPlaying
        {
            get { return true; }
        }

        // The server stand-ins run on this machine, so the network is always there.
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static string loadedLevelName
        {
            get { return s_LoadedLevelName; }
        }

        // Unity loads the scene at the end of the current frame.
        public static void LoadLevel(string name)
        {
            EngineLoop.s_PendingScene = name;
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(DataFolder, "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
