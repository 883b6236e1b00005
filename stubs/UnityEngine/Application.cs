// Stand-in for UnityEngine.Application: OpenURL prints the address, Quit ends the run, and the
// bundle identifier is a setting.
using System;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Settable here (the host's choice); the game reads it for the banner server and to skip its own banner.</summary>
        public static string bundleIdentifier { get; set; } = "com.example.underwater";

        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        /// <summary>Sends OnApplicationQuit, saves PlayerPrefs and tells the host to end the run.</summary>
        public static void Quit() { Engine.Quit(); }
    }
}
