// Stand-in for UnityEngine.Application: settable product facts and data folder; OpenURL is recorded, Quit ends Engine.Run.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public static class Application
    {
        public static string productName = "Game";
        public static string identifier = "com.company.game";
        public static string version = "1.0";
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string dataPath = AppContext.BaseDirectory;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");

        // Every URL the game asked to open, for a host or a test to read.
        public static readonly List<string> openedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.quitRequested = true;
        }
    }
}
