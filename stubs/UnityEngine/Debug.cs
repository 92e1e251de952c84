// Stands in for the engine's UnityEngine.Debug (log lines written to the console).
using System;

namespace UnityEngine
{
    public static class Debug
    {

        public static void Log(object message) { write("Log", message, null); }
        public static void Log(object message, Object context) { write("Log", message, context); }
        public static void LogFormat(string format, params object[] args) { write("Log", string.Format(format, args), null); }
        public static void LogFormat(Object context, string format, params object[] args) { write("Log", string.Format(format, args), context); }
        public static void LogWarning(object message) { write("Warning", message, null); }
        public static void LogWarning(object message, Object context) { write("Warning", message, context); }
        public static void LogError(object message) { write("Error", message, null); }
        public static void LogError(object message, Object context) { write("Error", message, context); }
        public static void LogErrorFormat(string format, params object[] args) { write("Error", string.Format(format, args), null); }
        public static void LogException(Exception exception) { write("Exception", exception, null); }
        public static void LogException(Exception exception, Object context) { write("Exception", exception, context); }

        public static void Assert(bool condition) { if (!condition) write("Assert", "Assertion failed", null); }
        public static void Assert(bool condition, object message) { if (!condition) write("Assert", message, null); }
        public static void Assert(bool condition, string message) { if (!condition) write("Assert", message, null); }
        public static void Assert(bool condition, object message, Object context) { if (!condition) write("Assert", message, context); }


        /// <summary>
        /// _context is never read, so the context overloads print like the plain ones; Unity uses
        /// the context to highlight that object when its Console entry is selected.
        /// </summary>
        private static void write(string _kind, object _message, Object _context)
        {
            string text = _message == null ? "Null" : _message.ToString();
            // The frame loop calls scripts through reflection; those frames are left out of a stack.
            if (_message is Exception) text = string.Join("\n", Array.FindAll(text.Split('\n'), l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_")));
            string line = _kind == "Log" ? text : _kind + ": " + text;
            if (_kind == "Log") Console.Out.WriteLine(line);
            else Console.Error.WriteLine(line);
        }
    }
}
