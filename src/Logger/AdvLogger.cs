/*
 * Gives the program one static front end to a single LogManager held in Loggerz. Each logging call
 * builds a Log and hands it to Loggerz.NewLog under LOCK. Queued entries are processed when
 * GameEvents.UpdateLogger fires, and also by Done, TearDown and TestingModule. Unity's own
 * messages can be routed in through RegisterWithUnityLogSystem, where they are filtered and
 * reclassified first. The Init methods configure the manager's consumers.
 */
using System.Diagnostics;
using System.IO;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger.Consumers;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Logger
{
    public static class AdvLogger
    {
        /// <summary>
        /// Guards Loggerz in every member that locks it, so that queueing, processing and replacing
        /// the manager do not interleave.
        /// </summary>
        public static readonly object LOCK;

        /// <summary>
        /// RegenLogManager and TearDown replace this manager rather than reset it, so a reference
        /// held across those calls still points at the old manager.
        /// </summary>
        public static LogManager Loggerz;

        /// <summary>
        /// Runs once before first use: creates the manager with 1000ul, hooks RunLogger to the
        /// logger update event and registers Done for game quit.
        /// </summary>
        static AdvLogger()
        {
            LOCK = new object();

            Loggerz = new LogManager(1000ul);
            GameEvents.UpdateLogger += RunLogger;
            GameEvents.GameQuit.RegWithEvent(Done, true);
        }

        /// <summary>
        /// Each call adds another handler, so calling this twice forwards every Unity message
        /// twice.
        /// </summary>
        public static void RegisterWithUnityLogSystem()
        {
            UnityEngine.Application.logMessageReceived += Application_logMessageReceived;
        }

        /// <summary>
        /// Prefixes forwarded messages with "From UnityEngine: " and copies Unity's stacktrace onto
        /// the Log that NewLog returns.
        /// </summary>
        private static void Application_logMessageReceived(string condition, string stacktrace,
            UnityEngine.LogType type)
        {
            // Each of the six substring checks below returns early, so a matching message is never
            // logged.
            if (condition.Contains("GUIClips"))
            {
                return; //disables GUI notifications
            }

            if (condition.Contains("when doing mouseUp"))
            {
                return; //disables GUI notifications
            }

            if (condition.Contains("IsFinite"))
            {
                return;
            }

            if (condition.Contains("inAABB"))
            {
                return;
            }

            if (condition.Contains("GetTransformInfoExpected"))
            {
                return;
            }

            if (condition.Contains("out of view frustum"))
            {
                return;
            }

            // The checks run in order, so a message containing both "AllocatedID:" and
            // "JobTempAlloc" ends up as an Error.
            if (condition.Contains("AllocatedID:"))
            {
                type = UnityEngine.LogType.Warning;
            }

            if (condition.Contains("JobTempAlloc"))
            {
                type = UnityEngine.LogType.Error;
            }


            // Error, Assert and Exception all pop up for developers and fail tests. Warning passes
            // None, bypassing LogWarning's _AlertDevInGame default. Any other LogType throws
            // ArgumentOutOfRangeException.
            switch (type)
            {
                case UnityEngine.LogType.Error:
                    LogError("From UnityEngine: " + condition, LogOptions.PopupDev | LogOptions.FailTesting).StackTrace =
                        stacktrace;
                    break;
                case UnityEngine.LogType.Assert:
                    LogError("From UnityEngine: " + condition, LogOptions.PopupDev | LogOptions.FailTesting).StackTrace =
                        stacktrace;
                    break;
                case UnityEngine.LogType.Warning:
                    LogWarning("From UnityEngine: " + condition, LogOptions.None).StackTrace = stacktrace;
                    break;
                case UnityEngine.LogType.Log:
                    LogInfo("From UnityEngine: " + condition).StackTrace = stacktrace;
                    break;
                case UnityEngine.LogType.Exception:
                    LogError("From UnityEngine: " + condition, LogOptions.PopupDev | LogOptions.FailTesting).StackTrace =
                        stacktrace;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        private static void RunLogger()
        {
            lock (LOCK)
            {
                Loggerz.ProcessLogs();
            }
        }

        /// <summary>
        /// Builds the new manager from stackSize; unlike TearDown, the old manager is neither
        /// processed nor checked here.
        /// </summary>
        public static void RegenLogManager(ulong stackSize)
        {
            lock (LOCK)
            {
                Loggerz = new LogManager(stackSize);
            }
        }


        /// <summary>
        /// Info and Event default to no options, Warning and Error to _AlertDevInGame. Each returns
        /// NewLog's result so callers can amend it.
        /// </summary>
        public static Log LogInfo(string logMessage, LogOptions options = LogOptions.None)
        {
            lock (LOCK)
            {
                return Loggerz.NewLog(new Log(LogPriority.Info, logMessage, null, options));
            }
        }

        public static Log LogEvent(string logMessage, LogOptions options = LogOptions.None)
        {
            lock (LOCK)
            {
                return Loggerz.NewLog(new Log(LogPriority.Event, logMessage, null, options));
            }
        }

        public static Log LogWarning(string logMessage, LogOptions options = LogOptions._AlertDevInGame)
        {
            lock (LOCK)
            {
                return Loggerz.NewLog(new Log(LogPriority.Warning, logMessage, null, options));
            }
        }


        public static Log LogError(string logMessage, LogOptions options = LogOptions._AlertDevInGame)
        {
            lock (LOCK)
            {
                return Loggerz.NewLog(new Log(LogPriority.Error, logMessage, null, options));
            }
        }

        /// <summary>
        /// Like LogError but attaches e, which enters the Log's hash and printed text; options has
        /// no default.
        /// </summary>
        public static Log LogException(string logMessage, System.Exception e, LogOptions options)
        {
            lock (LOCK)
            {
                return Loggerz.NewLog(new Log(LogPriority.Error, logMessage, e, options));
            }
        }


        /// <summary>
        /// Overloads for a priority chosen at run time; they discard the Log.
        /// </summary>
        public static void Log(LogPriority priority, string logMessage, LogOptions options)
        {
            lock (LOCK)
            {
                Loggerz.NewLog(new Log(priority, logMessage, null, options));
            }
        }

        public static void Log(LogPriority priority, string logMessage, System.Exception e, LogOptions options)
        {
            lock (LOCK)
            {
                Loggerz.NewLog(new Log(priority, logMessage, e, options));
            }
        }

        /// <summary>
        /// Processes pending logs before calling Done on the manager.
        /// </summary>
        public static void Done()
        {
            lock (LOCK)
            {
                Loggerz.ProcessLogs();
                Loggerz.Done();
            }
        }

        /// <summary>
        /// Passes the global unit-testing flag to the written log alongside isDeveloper.
        /// </summary>
        public static void InitTextLog(string logFile, bool isDeveloper)
        {
            lock (LOCK)
            {
                Loggerz.WrittenLog.Initialise(new FileInfo(logFile), Constants.Get.IsUnitTesting, isDeveloper);
            }
        }

        public static void InitPopupHandling(System.Action<string, string, string, System.Exception> action,
            bool isDeveloper)
        {
            lock (LOCK)
            {
                Loggerz.Popup.Init(action, isDeveloper);
            }
        }

        public static void InitEmail(bool isDeveloper)
        {
            lock (LOCK)
            {
                Loggerz.Email.Setup(isDeveloper);
            }
        }

        public static void InitHud(System.Action<string> action, bool isDeveloper)
        {
            lock (LOCK)
            {
                Loggerz.Hud.Initialise(action, isDeveloper);
            }
        }

        /// <summary>
        /// Processes pending logs and has the Testing consumer check expected errors. It then
        /// starts a fresh manager with 10000ul rather than the startup 1000ul.
        /// </summary>
        public static void TearDown()
        {
            lock (LOCK)
            {
                Loggerz.ProcessLogs();
                Loggerz.Testing.CheckExpectedErrorsHappened();
                Loggerz = new LogManager(10000ul);
            }
        }

        /// <summary>
        /// Processes pending logs before returning Testing, so a test inspecting it sees every
        /// entry queued so far.
        /// </summary>
        public static ConsumerTesting TestingModule
        {
            get
            {
                lock (LOCK)
                {
                    Loggerz.ProcessLogs();
                    return Loggerz.Testing;
                }
            }
        }

        public static FileInfo CurrentLogFile => Loggerz.WrittenLog.LogFile;


        /// <summary>
        /// Reads and writes the Ui counter on whichever manager is current.
        /// </summary>
        public static int WorryingLogs
        {
            get => Loggerz.Ui.WorryingLogs;
            set => Loggerz.Ui.WorryingLogs = value;
        }

        public static void PauseWrittenLogWriting()
        {
            Loggerz.WrittenLog.PauseWritingForAMoment();
        }
    }
}
