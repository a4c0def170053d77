/*
 * Each test gets a temporary directory of its own, made in the constructor and deleted in Dispose
 * after the logger is shut down. Logging calls only queue their entries: a frame driven by
 * FrameDriver.Frame, once AddClock has run, hands them to the text log, popups, HUD or email.
 * ReadBack then finishes the logger before WrittenLogReader parses the file. Expect is called
 * before each error a test logs on purpose, and global settings changed by a test are put back
 * through Finally. The email test points the logger at an in-process SMTP receiver on a loopback
 * port.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Faults;
using SeltaVel.Core.FileSystems.User.ClipSystem;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Logger.Consumers;
using SeltaVel.Core.Logger.Deleting;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Threading
{
    /// <summary>
    /// Job 8: AdvLogger into the written log and back, old logs deleted, popups, the HUD, the
    /// worrying count, the developer email, the unit-test module and Unity's own messages.
    /// </summary>
    public class LoggerTests : ThreadingWorld
    {
        /// <summary>
        /// The Guid gives every test instance its own directory, so log files and the log deletor
        /// never see files left by another test.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "seltavel_threading_" + Guid.NewGuid().ToString("N"));

        public LoggerTests()
        {
            Directory.CreateDirectory(_dir);
        }

        /// <summary>
        /// AdvLogger.Done comes first so the logger is finished with the files before the directory
        /// is removed; the finally deletes the directory even when base.Dispose throws.
        /// </summary>
        public override void Dispose()
        {
            AdvLogger.Done();
            try
            {
                base.Dispose();
            }
            finally
            {
                Directory.Delete(_dir, true);
            }
        }

        /// <summary>
        /// The file name comes from the same helper the logger uses, so reader and deletor treat it
        /// as a log. The player's log is stamped 10:20:30 and the developer's 10:20:31, so a test
        /// that starts both gets two different files.
        /// </summary>
        private string LogFile(bool developer)
        {
            string file = Path.Combine(_dir, WrittenLogHelper.GetLocFileName(new Version(1, 2, 3, 4), new DateTime(2024, 3, 5, 10, 20, developer ? 31 : 30)));
            AdvLogger.InitTextLog(file, developer);
            return file;
        }

        /// <summary>
        /// Throwing and catching, rather than just constructing, gives the exception a filled-in
        /// stack trace to be written and read back.
        /// </summary>
        private static Exception Thrown(string message)
        {
            try
            {
                throw new InvalidOperationException(message);
            }
            catch (Exception e)
            {
                return e;
            }
        }

        /// <summary>
        /// Done is called before reading so every queued entry is in the file; the test must start
        /// a new text log with LogFile before logging to a file again.
        /// </summary>
        private static List<ReadLog> ReadBack(string file)
        {
            AdvLogger.Done();
            return new WrittenLogReader(new FileInfo(file)).Contents.Logs;
        }

        [Fact]
        public void WrittenLogIsWrittenEachFrameAndReadsBack()
        {
            // The exception log comes back at Error priority, so it has to be expected.
            Expect("tank burst");
            string file = LogFile(developer: false);
            Log info = AdvLogger.LogInfo("engine started");
            AdvLogger.LogWarning("two\nlines", LogOptions.None);
            Log error = AdvLogger.LogException("tank burst", Thrown("seam split"), LogOptions._AlertDevInGame);
            AdvLogger.LogInfo("dev timing", LogOptions.OnlyInDeveloperLog);

            // In the game the logs are handed to the consumers as each frame updates.
            AddClock();
            // Before AddClock and a frame, nothing has reached the file even though four logs were
            // made.
            Assert.Empty(new WrittenLogReader(new FileInfo(file)).Contents.Logs);
            FrameDriver.Frame();
            List<ReadLog> read = ReadBack(file);

            // A player's log leaves out what is only for the developer's.
            Assert.Equal(3, read.Count);
            Assert.Equal(LogPriority.Info, read[0].Priority);
            Assert.Equal(LogOptions.None, read[0].Options);
            Assert.Equal("engine started", read[0].Message);
            Assert.Equal(info.time, read[0].Time);
            Assert.Equal(LogPriority.Warning, read[1].Priority);
            // The "\n" in the logged message reads back as Environment.NewLine.
            Assert.Equal("two" + Environment.NewLine + "lines", read[1].Message);
            Assert.Equal(LogPriority.Error, read[2].Priority);
            Assert.Equal(LogOptions._AlertDevInGame, read[2].Options);
            Assert.Equal("tank burst", read[2].Message);
            Assert.Contains("InvalidOperationException: seam split", read[2].ErrorMessage);
            // The stack trace written for the entry includes this test method's frame.
            Assert.Contains(nameof(WrittenLogIsWrittenEachFrameAndReadsBack), read[2].StackTrace);
            Assert.Equal(error.time, read[2].Time);

            // A developer's log has it.
            AdvLogger.RegenLogManager(10000ul);
            string devFile = LogFile(developer: true);
            AdvLogger.LogInfo("dev timing", LogOptions.OnlyInDeveloperLog);
            FrameDriver.Frame();
            Assert.Equal(new[] { "dev timing" }, ReadBack(devFile).Select(l => l.Message));

            // A log still being written may end in a header cut off before its colon.
            File.AppendAllText(devFile, "|*Warn");
            Assert.Equal(new[] { "dev timing" }, ReadBack(devFile).Select(l => l.Message));
        }

        [Fact]
        public void LogDeletorKeepsTheNewestLogsWithinCountAgeAndSize()
        {
            DateTime now = DateTime.Now;
            // Writes a file of the given byte size, named as a log dated the given number of days
            // ago. notes.txt, written next, does not follow that naming and survives both
            // deletions.
            string Old(int days, int bytes)
            {
                string path = Path.Combine(_dir, WrittenLogHelper.GetLocFileName(new Version(1, 0, 0, 0), now.AddDays(-days)));
                File.WriteAllBytes(path, new byte[bytes]);
                return path;
            }

            string day1 = Old(1, 1000), day2 = Old(2, 1500000), day3 = Old(3, 1000), day10 = Old(10, 1000), day20 = Old(20, 1000);
            File.WriteAllText(Path.Combine(_dir, "notes.txt"), "not a log");
            var deletor = new LogDeletor(new DirectoryInfo(_dir));

            // Beyond the four newest, and older than a week.
            Assert.Equal(2, deletor.DeleteLogs(7, 4, 100));
            Assert.False(File.Exists(day20));
            Assert.False(File.Exists(day10));
            Assert.True(File.Exists(day3));

            // Over 1 MB from the newest down: the 1.5 MB log and everything older goes.
            Assert.Equal(2, deletor.DeleteLogs(7, 4, 1));
            Assert.Equal(new[] { Path.GetFileName(day1), "notes.txt" }, Directory.GetFiles(_dir).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            // A directory that does not exist yields a count of 0.
            Assert.Equal(0, new LogDeletor(new DirectoryInfo(Path.Combine(_dir, "missing"))).DeleteLogs(7, 4, 1));
        }

        [Fact]
        public void PopupsHudAndWorryingCountFollowTheLogOptions()
        {
            var popups = new List<string>();
            // Each popup is recorded as "title|message". With false passed here, the PopupDev
            // error gives no popup, while true passed to InitHud lets the HudDev entry through.
            AdvLogger.InitPopupHandling((title, message, stack, e) => popups.Add(title + "|" + message), false);
            var hud = new List<string>();
            AdvLogger.InitHud(hud.Add, true);
            AddClock();

            // Timer.TimeCache is the time the popups see: the repeated "pump failed" at 10 s in
            // the same frame gives no second popup, but at 12.5 s it pops up again.
            Timer.TimeCache = 10f;
            AdvLogger.LogError("pump failed", LogOptions.Popup);
            AdvLogger.LogWarning("tile missing", LogOptions.Popup);
            AdvLogger.LogError("dev detail", LogOptions.PopupDev);
            AdvLogger.LogError("pump failed", LogOptions.Popup);
            FrameDriver.Frame();
            // The same error again 2.5 s later pops up again.
            Timer.TimeCache = 12.5f;
            AdvLogger.LogError("pump failed", LogOptions.Popup);
            AdvLogger.LogInfo("speed 3 knots", LogOptions.Hud);
            AdvLogger.LogInfo("fps 60", LogOptions.HudDev);
            FrameDriver.Frame();

            // Both the error and the warning popups carry the title "Error ".
            Assert.Equal(new[] { "Error |pump failed", "Error |tile missing", "Error |pump failed" }, popups);
            Assert.Equal(new[] { "<color=red>[customer]</color> speed 3 knots", "<color=green>[dev only]</color> fps 60" }, hud);
            // Errors that pop up, and developer popups, are worrying; warnings are not.
            Assert.Equal(4, AdvLogger.WorryingLogs);
        }

        [Fact]
        public void UnitTestModuleFailsOnUnexpectedErrorsAndChecksTheExpectedOnes()
        {
            Get.IsUnitTesting = true;
            // Expected messages match by start: "valve stuck" covers "valve stuck at 3" and "valve
            // stuck at 4", and 2 is how many such errors the test counts on.
            Expect("valve stuck", 2);
            AdvLogger.LogError("valve stuck at 3");
            AdvLogger.LogError("valve stuck at 4");
            // While unit testing, an unexpected error throws at once from the logging call.
            Assert.Throws<UnitTestFailedException>(() => AdvLogger.LogError("rudder jammed"));
            Assert.True(AdvLogger.TestingModule.CheckWeHaveThrownThis("rudder jammed"));
            Assert.False(AdvLogger.TestingModule.CheckWeHaveThrownThis("valve stuck"));
            // Only after the failing log is cleared does the check pass.
            AdvLogger.TestingModule.ResetFailingLogs();
            AdvLogger.TestingModule.CheckExpectedErrorsHappened();

            Expect("never logged");
            // An expected error that never came makes the check throw.
            Assert.Throws<ExceptionNotFoundException>(() => AdvLogger.TestingModule.CheckExpectedErrorsHappened());

            // In the game a failing log is kept and reported when checked.
            Get.IsUnitTesting = false;
            AdvLogger.LogError("late failure");
            // Outside unit testing the failing log does not throw when logged; it is reported by
            // the next check, and the second check passes because it is reported once.
            Assert.Throws<BackgroundThreadCaughtException>(() => AdvLogger.TestingModule.CheckExpectedErrorsHappened());
            AdvLogger.TestingModule.CheckExpectedErrorsHappened();

            // An expected error logged just before the teardown still counts.
            Expect("valve stuck");
            AdvLogger.LogError("valve stuck at 5");
            // TearDown must not throw here, since the expected error was logged just before it.
            AdvLogger.TearDown();
        }

        /// <summary>A one-connection-at-a-time SMTP receiver on 127.0.0.1 that keeps each message's text.</summary>
        private sealed class SmtpReceiver : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system pick a free port, read back after Start.
            /// </summary>
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly Thread _thread;
            public readonly List<string> Messages = new List<string>();
            public readonly int Port;

            public SmtpReceiver()
            {
                _listener.Start();
                Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
                // A background thread does not keep the test process alive if Dispose is never
                // reached.
                _thread = new Thread(Serve) { IsBackground = true, Name = "smtp receiver" };
                _thread.Start();
            }

            /// <summary>
            /// Speaks just enough SMTP for one client at a time: a 220 greeting, 250 for ordinary
            /// commands, 354 after DATA, body lines gathered until a lone ".", then 250 and the
            /// message kept. Stopping the listener throws out of AcceptTcpClient, which the
            /// filtered catch swallows, ending the thread.
            /// </summary>
            private void Serve()
            {
                try
                {
                    while (true)
                    {
                        using (TcpClient client = _listener.AcceptTcpClient())
                        {
                            client.ReceiveTimeout = 5000;
                            client.SendTimeout = 5000;
                            NetworkStream stream = client.GetStream();
                            var reader = new StreamReader(stream, Encoding.ASCII);
                            var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                            writer.WriteLine("220 localhost ready");
                            var data = new StringBuilder();
                            bool inData = false, quit = false;
                            string line;
                            while (!quit && (line = reader.ReadLine()) != null)
                            {
                                if (inData)
                                {
                                    if (line == ".")
                                    {
                                        inData = false;
                                        // The test thread reads Messages under the same lock.
                                        lock (Messages)
                                            Messages.Add(data.ToString());
                                        writer.WriteLine("250 queued");
                                    }
                                    else
                                        data.AppendLine(line.StartsWith("..") ? line.Substring(1) : line);
                                    continue;
                                }

                                // The verb is the first four characters, upper-cased: "ehlo
                                // localhost" gives "EHLO", and a line of four characters or fewer,
                                // such as "QUIT", is taken whole.
                                string verb = (line.Length > 4 ? line.Substring(0, 4) : line).ToUpperInvariant();
                                if (verb == "DATA")
                                {
                                    inData = true;
                                    data.Clear();
                                    writer.WriteLine("354 end with .");
                                }
                                else if (verb == "QUIT")
                                {
                                    writer.WriteLine("221 bye");
                                    quit = true;
                                }
                                else
                                    writer.WriteLine(verb == "EHLO" || verb == "HELO" ? "250 localhost" : "250 OK");
                            }
                        }
                    }
                }
                catch (Exception e) when (e is SocketException || e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                }
            }

            /// <summary>
            /// Stopping the listener unblocks the accept loop; the join waits at most two seconds
            /// for the thread to end.
            /// </summary>
            public void Dispose()
            {
                _listener.Stop();
                _thread.Join(2000);
            }
        }

        [Fact]
        public void PlayersEmailTheDeveloperOncePerDistinctLog()
        {
            // The SMTP host and port are static settings, so their old values are put back in
            // cleanup.
            string host = EmailDeveloper.SmtpHost;
            int port = EmailDeveloper.SmtpPort;
            Finally(() =>
            {
                EmailDeveloper.SmtpHost = host;
                EmailDeveloper.SmtpPort = port;
            });
            var smtp = new SmtpReceiver();
            Finally(smtp.Dispose);
            EmailDeveloper.SmtpHost = "127.0.0.1";
            EmailDeveloper.SmtpPort = smtp.Port;
            AddClock();

            Exception breach = Thrown("water in the hold");
            AdvLogger.LogException("hull breach", breach, LogOptions.Email);
            // The same message with the same exception twice yields one mail, and the
            // LogOptions.None error yields none, so two mails arrive in log order.
            AdvLogger.LogException("hull breach", breach, LogOptions.Email);
            AdvLogger.LogError("plain note", LogOptions.Email);
            AdvLogger.LogError("no email", LogOptions.None);
            FrameDriver.Frame();

            string[] mails;
            // The messages are checked as soon as the frame returns, so the mails have been sent
            // by then.
            lock (smtp.Messages)
                mails = smtp.Messages.ToArray();
            Assert.Equal(2, mails.Length);
            Assert.Contains("Subject: Exception: hull breach", mails[0]);
            Assert.Contains("InvalidOperationException: water in the hold", mails[0]);
            Assert.Contains("Subject: Log message", mails[1]);
            Assert.Contains("plain note", mails[1]);

            // Developers are not emailed.
            AdvLogger.InitEmail(true);
            AdvLogger.LogError("developer's own", LogOptions.Email);
            FrameDriver.Frame();
            lock (smtp.Messages)
                Assert.Equal(2, smtp.Messages.Count);
        }

        [Fact]
        public void UnityMessagesArriveInTheLogSortedByKind()
        {
            // A delegate made from the same static method compares equal to the one added by
            // RegisterWithUnityLogSystem, so the cleanup's -= removes that subscription.
            MethodInfo handler = typeof(AdvLogger).GetMethod("Application_logMessageReceived", BindingFlags.NonPublic | BindingFlags.Static);
            Finally(() => Application.logMessageReceived -= (Application.LogCallback)Delegate.CreateDelegate(typeof(Application.LogCallback), handler));
            AdvLogger.RegisterWithUnityLogSystem();
            string file = LogFile(developer: false);

            // Both messages reach the log at Error priority, so both are expected.
            Expect("From UnityEngine: shader broke");
            Expect("From UnityEngine: JobTempAlloc leaked");
            Debug.Log("hello");
            // "AllocatedID" arrives as a Warning and "JobTempAlloc" as an Error, whatever Debug
            // call logged them; "GUIClips" and "out of view frustum" messages do not reach the
            // written log at all.
            Debug.Log("AllocatedID: 7");
            Debug.LogError("shader broke");
            Debug.LogWarning("JobTempAlloc leaked");
            Debug.LogError("GUIClips mismatch");
            Debug.LogWarning("object out of view frustum");
            AddClock();
            FrameDriver.Frame();

            List<ReadLog> read = ReadBack(file);
            Assert.Equal(new[]
            {
                "Info From UnityEngine: hello", "Warning From UnityEngine: AllocatedID: 7",
                "Error From UnityEngine: shader broke", "Error From UnityEngine: JobTempAlloc leaked",
            }, read.Select(l => l.Priority + " " + l.Message));
            // A Unity error is written with PopupDev and FailTesting and with a stack trace
            // reaching back into this test.
            Assert.Equal(LogOptions.PopupDev | LogOptions.FailTesting, read[2].Options);
            Assert.Contains(nameof(UnityMessagesArriveInTheLogSortedByKind), read[2].StackTrace);
        }
    }
}
