/*
 * Parses a written log file back into ReadLog entries, reading the whole file line by line in the
 * constructor. A state machine with the states Idle, Entry, Error and Stack follows the markers
 * that ConsumerWrittenLog writes. An entry is added only when its closing time line is reached, so
 * an unfinished last entry is dropped. ReadWrite sharing lets a file be read while it is still
 * being written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SeltaVel.Core.FileSystems.User.ClipSystem;

namespace SeltaVel.Core.Logger.Consumers
{

    public class LogContents
    {
        public List<ReadLog> Logs = new List<ReadLog>();
    }

    public class WrittenLogReader
    {
        private readonly FileInfo _file;
        public LogContents Contents = new LogContents();

        private status _status = status.Idle;

        private ReadLog _currentlyReading = null;

        private StringBuilder _builder = new StringBuilder();
        private StringBuilder _messageBuilder = new StringBuilder();

        public WrittenLogReader(FileInfo file)
        {
            _file = file;

            using (FileStream fileStream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (StreamReader reader = new StreamReader(fileStream))
                {
                    string line;

                    while ((line = reader.ReadLine()) != null)
                    {
                        ProcessLine(line);
                    }
                }
            }
        }

        private void ProcessLine(string line)
        {
            if (_status == status.Idle)
            {
                // While Idle, every other line is ignored, including the file's start header and
                // its closing summary.
                if (line.StartsWith("|*")) // New log message
                {
                    _currentlyReading = new ReadLog();

                    // Remove |*
                    line = line.Replace("|*", "");

                    // Appending ":" guarantees at least two parts, so a header with no colon
                    // leaves split[1] empty rather than out of range. For example, "Error : Popup"
                    // gives "Error" and "Popup". A value that fails to parse leaves the ReadLog's
                    // default.
                    string[] split = (line + ":").Split(':');
                    split[0] = split[0].Trim(' ');
                    split[1] = split[1].Trim(' ');

                    if (Enum.TryParse<LogPriority>(split[0], out LogPriority priority))
                    {
                        _currentlyReading.Priority = priority;
                    }

                    if (Enum.TryParse<LogOptions>(split[1], out LogOptions options))
                    {
                        _currentlyReading.Options = options;
                    }

                    // The message builder is shared and cleared for each entry. Lines are joined
                    // with line breaks, and the trailing breaks are trimmed when the entry closes.
                    _messageBuilder.Clear();
                    _status = status.Entry;
                }

                // Ignore everything else...
            }
            else if (_status == status.Entry)
            {
                if (line.StartsWith("<<<")) // Stack started
                {
                    _builder.Clear();
                    _status = status.Stack;
                }
                else if (line.StartsWith("<!<"))
                {
                    _builder.Clear();
                    _status = status.Error;
                }
                else if (line.StartsWith("*|")) // End of this messge
                {
                    // Remove *|
                    line = line.Replace("*|", "");
                    // The time is the text before any "|". The constant-format TimeSpan written by
                    // the consumer parses back here; on failure, Time keeps its default.
                    string[] split = line.Split('|');

                    if (split.Length > 0)
                    {
                        if (TimeSpan.TryParse(split[0].Trim(), out TimeSpan result))
                        {
                            _currentlyReading.Time = result;
                        }
                    }

                    _currentlyReading.Message = _messageBuilder.ToString().TrimEnd('\r', '\n');

                    Contents.Logs.Add(_currentlyReading);

                    _currentlyReading = null;
                    _status = status.Idle;

                }
                else
                {
                    _messageBuilder.AppendLine(line);
                }
            }
            else if (_status == status.Error)
            {
                if (line.StartsWith(">!>"))
                {
                    _currentlyReading.ErrorMessage = _builder.ToString();

                    _status = status.Entry;
                }
                else
                {
                    // Section lines are stored with spaces trimmed from both ends, so their
                    // indentation is lost.
                    _builder.AppendLine(line.Trim(' '));
                }
            }
            else if (_status == status.Stack)
            {
                if (line.StartsWith(">>>"))
                {
                    _currentlyReading.StackTrace = _builder.ToString();

                    _status = status.Entry;
                }
                else
                {
                    _builder.AppendLine(line.Trim(' '));
                }
            }
        }
    }
}
