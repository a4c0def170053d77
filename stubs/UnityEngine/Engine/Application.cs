// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    /// <summary>
    /// A player, not the editor: isEditor is false and platform is WindowsPlayer on Windows, else
    /// LinuxPlayer. dataPath is "Data" beside the running program (AppDomain base folder), as in a
    /// player's &lt;name&gt;_Data folder, with StreamingAssets inside it; neither is created.
    /// </summary>
    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised by every Debug.Log* call.</summary>
        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        public static bool isEditor => false;

        public static RuntimePlatform platform =>
            Environment.OSVersion.Platform == PlatformID.Win32NT ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;

        public static string dataPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data").Replace('\\', '/');

        public static string streamingAssetsPath => dataPath + "/StreamingAssets";

        public static string companyName => "DefaultCompany";

        public static string productName => "SeltaVel";
    }
}
