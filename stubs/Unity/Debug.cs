// Stand-in for Unity's UnityEngine.Debug and LogType: messages go to Console.Out and are kept for the host and tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    /// <summary>Thread-safe: Firebase continuations may log from another thread.</summary>
    public static class Debug
    {
        private static readonly object Gate = new object();

        /// <summary>Host: every line logged since Clear, prefixed by its LogType, e.g. "Warning: ...".</summary>
        public static readonly List<string> Messages = new List<string>();

        /// <summary>Host: errors and exceptions logged since Clear.</summary>
        public static int ErrorCount { get; private set; }

        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        /// <summary>Logs the exception's type, message and stack trace.</summary>
        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception);
        }

        /// <summary>Host: forgets the messages and the error count.</summary>
        public static void Clear()
        {
            lock (Gate)
            {
                Messages.Clear();
                ErrorCount = 0;
            }
        }

        private static void Write(LogType type, object message)
        {
            string line = type + ": " + (message == null ? "Null" : message.ToString());
            lock (Gate)
            {
                Messages.Add(line);
                if (type == LogType.Error || type == LogType.Exception)
                {
                    ErrorCount++;
                }
                Console.Out.WriteLine(line);
            }
        }
    }
}
