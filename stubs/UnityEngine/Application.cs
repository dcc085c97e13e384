// Stand-in of UnityEngine.Application: where data is kept, the platform, levels, OpenURL and Quit.
// The Player sets persistentDataPath and reads quitRequested.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        WP8Player = 20
    }

    public static class Application
    {
        static string s_persistentDataPath;

        public static int targetFrameRate = -1;

        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                    persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "TeenPatti");
                return s_persistentDataPath;
            }
            // Unity's persistentDataPath has no setter. Here setting it creates the folder and
            // then calls PlayerPrefs.Reload.
            set
            {
                Directory.CreateDirectory(value);
                s_persistentDataPath = value;
                PlayerPrefs.Reload();
            }
        }

        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static int loadedLevel { get; private set; }
        public static string loadedLevelName { get; private set; }
        public static bool quitRequested { get; private set; }

        // The level is loaded at the end of the frame.
        public static void LoadLevel(int index)
        {
            PlayerLoop.RequestLevel(index, null, new AsyncOperation());
        }

        public static void LoadLevel(string name)
        {
            PlayerLoop.RequestLevel(-1, name, new AsyncOperation());
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            AsyncOperation operation = new AsyncOperation();
            PlayerLoop.RequestLevel(index, null, operation);
            return operation;
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation operation = new AsyncOperation();
            PlayerLoop.RequestLevel(-1, levelName, operation);
            return operation;
        }

        internal static void SetLoadedLevel(int index, string name)
        {
            loadedLevel = index;
            loadedLevelName = name;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>
        /// Unity closes the player here. This stub only sets quitRequested, and the frame loop goes
        /// on.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
        }
    }
}
