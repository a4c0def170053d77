using System;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.FileSystems.User.ClipSystem
{
    /// <summary>
    /// One entry read back from a written log by WrittenLogReader. Fields not found in the file
    /// keep their defaults.
    /// </summary>
    public class ReadLog
    {
        public LogPriority Priority;
        public LogOptions Options;
        public TimeSpan Time;
        public string Message;
        public string ErrorMessage;
        public string StackTrace;
    }
}
