/*
 * Holds one log entry with its creation time, an optional exception and stack trace, and a lazily
 * cached hash. ToString renders the entry as multi-line text.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Logger
{
    /// <summary>
    ///     A log of a simple message or exception, can be given various things to tell the log system what to do with
    ///     the message. 
    /// </summary>
    public class Log
    {
        public ulong LogId;

        public Exception E;
        public string Message;
        /// <summary>
        /// Left empty unless the StackTrace option is set or a caller assigns it; ToString omits
        /// the stack section when empty.
        /// </summary>
        public string StackTrace = "";
        public LogPriority Priority;
        public LogOptions Options;
        public TimeSpan time;
        /// <summary>
        /// Text before the first '|', so "Save failed|slot 3" and "Save failed|slot 4" hash alike.
        /// </summary>
        private readonly string _simpleMessage;

        /// <summary>
        /// Computed on first read and cached, with -1 meaning not yet computed. Later changes to E,
        /// Options or Priority do not alter the cached value.
        /// </summary>
        public int Hash
        {
            get
            {
                if (_hash == -1)
                {
                    _hash = _simpleMessage.GetHashCode()
                            + (E?.ToString().GetHashCode() ?? 0)
                            + Options.GetHashCode()
                            + Priority.GetHashCode();
                }

                return _hash;
            }
        }

        public override int GetHashCode()
        {
            return Hash;
        }

        private int _hash = -1;

        /// <summary>
        /// message must not be null, because Split is called on it.
        /// </summary>
        public Log(LogPriority priority, string message, Exception e, LogOptions options)
        {
            this.time = GameTimer.AccurateTimeSinceStartUp;
            this.E = e;
            this.Priority = priority;
            this.Message = message;
            this.Options = options;
            if (options.HasAFlagNoGarbage(LogOptions.StackTrace))
            {
                // Skips two frames, which through AdvLogger's helpers are this constructor and the
                // helper, and captures file and line info.
                this.StackTrace = new StackTrace(2, true).ToString();
            }

            _simpleMessage = Message.Split('|').First();
        }

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();

            stringBuilder.AppendLine($"{Message} [{Priority}] ({Options})");
            if (E != null)
            {
                stringBuilder.AppendLine();
                stringBuilder.AppendLine("--- ERROR ---");
                stringBuilder.AppendLine(E.ToString());
            }

            if (!string.IsNullOrEmpty(StackTrace))
            {
                stringBuilder.AppendLine();
                stringBuilder.AppendLine("--- STACK ---");
                stringBuilder.AppendLine(StackTrace);
            }

            return stringBuilder.ToString();
        }
    }
}
