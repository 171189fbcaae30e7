// Stand-in for the Unity engine: Debug, writing log lines to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + Text(message));
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + Text(message));
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);

        static string Text(object message) => message?.ToString() ?? "Null";
    }
}
