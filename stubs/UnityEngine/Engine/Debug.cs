// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    /// <summary>
    /// Writes each message to the console and raises Application.logMessageReceived(condition,
    /// stackTrace, type). isDebugBuild is false (a release player).
    /// </summary>
    public static partial class Debug
    {
        /// <summary>
        /// Fixed false here; Unity reports true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;

        private static void Write(LogType type, string condition, string stackTrace)
        {
            Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
            Application.RaiseLog(condition, stackTrace, type);
        }

        private static string Trace() => new StackTrace(2, true).ToString();

        private static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Write(LogType.Log, Text(message), Trace());

        /// <summary>
        /// This stub ignores the context argument; Unity uses it to highlight the object in the
        /// editor.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, Text(message), Trace());

        public static void LogWarning(object message) => Write(LogType.Warning, Text(message), Trace());

        public static void LogWarning(object message, Object context) => Write(LogType.Warning, Text(message), Trace());

        public static void LogError(object message) => Write(LogType.Error, Text(message), Trace());

        public static void LogError(object message, Object context) => Write(LogType.Error, Text(message), Trace());

        public static void LogException(Exception exception) => LogException(exception, null);

        public static void LogException(Exception exception, Object context)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args), Trace());

        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args), Trace());

        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args), Trace());

        public static void Assert(bool condition)
        {
            if (!condition)
                Write(LogType.Assert, "Assertion failed", Trace());
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
                Write(LogType.Assert, Text(message), Trace());
        }

        /// <summary>
        /// DrawLine and DrawRay draw nothing here; Unity draws them in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true)
        {
        }
    }
}
