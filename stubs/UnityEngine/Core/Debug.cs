// Stand-in for UnityEngine.Debug: every message is a line on standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Stand-in only: the errors and exceptions logged since the last Engine.Reset.</summary>
        public static readonly List<string> Errors = new List<string>();

        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

        public static void LogError(object message)
        {
            Errors.Add(Convert.ToString(message));
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception e)
        {
            if (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Errors.Add(e.ToString());
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
            if (Environment.GetEnvironmentVariable("STUB_TRACE") != null) Console.WriteLine(e.StackTrace);
        }
    }
}
