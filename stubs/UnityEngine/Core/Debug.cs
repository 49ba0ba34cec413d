// Stand-in for UnityEngine.Debug: log lines go to standard output and are kept in `messages` for tests; drawing does nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        // Every line logged since the last Engine.Reset(), "Log: ", "Warning: " or "Error: " first.
        public static readonly List<string> messages = new List<string>();

        static void Write(string kind, object message)
        {
            // A null message gives an empty text here, where the engine writes Null.
            string line = kind + ": " + message;
            messages.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message)
        {
            Write("Log", message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write("Log", string.Format(format, args));
        }

        /// <summary>
        /// The context is ignored here, while the engine links the message to that object.
        /// </summary>
        public static void LogFormat(Object context, string format, params object[] args)
        {
            Write("Log", string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write("Warning", message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write("Warning", string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Write("Error", message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write("Error", string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Write("Error", exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f)
        {
        }
    }
}
