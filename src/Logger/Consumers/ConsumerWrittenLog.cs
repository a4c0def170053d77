/*
 * Writes each log as a marked text block to an optional file and, optionally, the console,
 * counting entries by priority and appending a summary in Done. Outside unit tests, Initialise
 * must run first. Until then TryProcessLog returns false, so the stack keeps the log for a later
 * pass. WrittenLogReader parses this block layout back.
 */
using System;
using System.IO;
using System.Text;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;


namespace SeltaVel.Core.Logger.Consumers
{
    public class ConsumerWrittenLog : AbstractLogConsumer
    {
        private bool _isDeveloper = false;
        private bool _useConsole = true;
        private StreamWriter _fileStream = null;
        /// <summary>
        /// The array is indexed by the priority's integer value, and Done reports exactly these
        /// five slots.
        /// </summary>
        private int[] _priorityCount = new int[5] { 0, 0, 0, 0, 0 };
        private bool _initiated = false;
        /// <summary>
        /// The cap counts WriteMe calls rather than log entries. The start header, each block and
        /// each summary line count one apiece.
        /// </summary>
        private readonly int _maximumLogMessageCount = 10000;
        private int _logsWritten = 0;


        private StringBuilder _sb = new StringBuilder();

        public override bool TryProcessLog(Log log)
        {
            if (_initiated || Constants.Get.IsUnitTesting)
            {
                // OnlyInDeveloperLog entries are left out of players' logs.
                if (_isDeveloper || !log.Options.HasAFlagNoGarbage(LogOptions.OnlyInDeveloperLog))
                {
                    Log(log.Priority, log.Message, log.StackTrace, log.E, log.time, log.Options);
                }

                return true;
            }


            return false;
        }

        public FileInfo LogFile { get; private set; }

        public void Initialise(FileInfo logFile, bool useConsole, bool isDeveloper)
        {
            _initiated = true;
            _useConsole = useConsole;
            _isDeveloper = isDeveloper;

            if (logFile != null)
            {
                LogFile = logFile;

                // Creating the file and disposing the writer straight away empties any earlier
                // content. The append stream then starts from an empty file.
                using (LogFile.CreateText())
                {
                };

                _fileStream = LogFile.AppendText();
            }

            WriteMe(GameTimer.StartTime.ToString("s"));
            WriteMe("\n\n");
        }

        /// <summary>
        /// Closes the file and stops accepting logs, which then wait in the stack. Resume is
        /// scheduled through CoroutineLaunch.Invoke with 10f to reopen the file in append mode.
        /// Logs overwritten in the ring buffer meanwhile are skipped.
        /// </summary>
        public void PauseWritingForAMoment()
        {
            _fileStream?.Close();
            _fileStream = null;
            _initiated = false;

            CoroutineLaunch.Invoke(Resume, 10f);
        }

        void Resume()
        {
            if (LogFile != null)
            {
                _fileStream = LogFile.AppendText();
            }

            _initiated = true;
        }

        private void WriteMe(string toWrite)
        {
            if (_fileStream != null)
            {
                // Once the cap is reached, a single stop notice is written and later file writes
                // are dropped. Console output continues.
                if (_logsWritten < _maximumLogMessageCount)
                {
                    _fileStream.Write(toWrite);
                    _fileStream.Flush();
                    _logsWritten++;

                    if (_logsWritten >= _maximumLogMessageCount)
                    {
                        _fileStream.Write("\n\nStopping due to log size.");
                    }
                }
            }

            if (_useConsole)
            {
                Console.Write(toWrite);
            }
        }

        public void Log(LogPriority priority, string logMessage, string stackTrace, Exception e, TimeSpan time,
            LogOptions options = LogOptions.None)
        {
            _sb.Clear();
            _priorityCount[(int)priority]++;

            // A block has a header such as "|*Error : Popup" and then the message. Optional
            // "<!<"…">!>" exception and "<<<"…">>>" stack sections follow. It ends with "*| " plus
            // the time in constant format and a blank line.
            _sb.AppendFormat("|*{0} : {1}\n", priority, options);

            _sb.AppendFormat("{0}\n", logMessage);

            if (e != null)
            {
                _sb.AppendFormat("<!<\n{0}\n>!>\n", e.ToString());
            }

            if (!string.IsNullOrEmpty(stackTrace))
            {
                _sb.AppendFormat("<<<\n{0}\n>>>\n", stackTrace);
            }

            _sb.AppendFormat("*| {0:c}\n\n", time);

            WriteMe(_sb.ToString());
        }

        /// <summary>
        /// Writes the summary and closes the file. Logs processed later reach only the console.
        /// </summary>
        public override void Done()
        {
            WriteMe("-----------------------------\n\n");

            WriteMe($"Log ends {DateTime.Now:s} ({GameTimer.AccurateTimeSinceStartUp:c} since startup) \n");

            for (int i = 0; i < 5; i++)
            {
                WriteMe($"{_priorityCount[i]} {(LogPriority)i} messages\n\n");
            }

            _fileStream?.Close();
            _fileStream = null;
        }
    }
}
