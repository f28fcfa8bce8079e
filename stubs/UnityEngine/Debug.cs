// Stand-in for Unity's UnityEngine.Debug (plain engine replacement for this project).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Console logging, each line prefixed with EngineHost.LogPrefix (the client's number when several run).
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Write("", message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        public static void LogException(Exception exception)
        {
            Write("Error: ", exception);
        }

        private static void Write(string level, object message)
        {
            Console.WriteLine(EngineHost.LogPrefix + level + (message == null ? "Null" : message.ToString()));
        }
    }
}
