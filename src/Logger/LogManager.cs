/*
 * Owns the log ring buffer and the six consumers, and feeds stored logs to each consumer in a
 * fixed order. Outside unit tests NewLog only stores the log, and consumers see it when
 * ProcessLogs runs. In unit tests each log is processed at once, and a log still flagged
 * FailTesting throws. Done passes shutdown to every consumer, which lets the written log add its
 * summary and close its file.
 */
using System.Collections.Generic;
using SeltaVel.Core.Logger.Consumers;
using Newtonsoft.Json.Linq;


namespace SeltaVel.Core.Logger
{
    public class LogManager
    {
        private readonly LogStack _stack;

        public readonly ConsumerWrittenLog WrittenLog;

        public readonly ConsumerEmail Email;

        public readonly ConsumerUi Ui;

        public readonly ConsumerPopup Popup;

        public readonly ConsumerHud Hud;

        public ConsumerTesting Testing { get; }

        private List<ILogConsumer> AllConsumers = new List<ILogConsumer>();

        public LogManager(ulong stackSize)
        {
            WrittenLog = new ConsumerWrittenLog();
            Email = new ConsumerEmail();
            Ui = new ConsumerUi();
            Testing = new ConsumerTesting();
            Popup = new ConsumerPopup();
            Hud = new ConsumerHud();

            AllConsumers = new List<ILogConsumer>
            {
                WrittenLog,
                Email,
                Ui,
                Testing,
                Popup,
                Hud
            };

            _stack = new LogStack(stackSize);
        }


        public Log NewLog(Log log)
        {
            _stack.NewLog(log);

            // Testing runs inside ProcessLogs, before the FailTesting check below.
            if (Constants.Get.IsUnitTesting)
            {
                ProcessLogs();

                if (Testing.FailUnitTests)
                {
                    if (log.Options.HasAFlagNoGarbage(LogOptions.FailTesting))
                    {
                        throw new UnitTestFailedException("Unit test failed with: " + log.Message + ".", log.E);
                    }
                }
            }

            return log;
        }

        public void ProcessLogs()
        {
            // Each consumer has its own cursor, so one that returns false holds back only itself.
            foreach (var logConsumer in AllConsumers)
            {
                _stack.ProcessConsumer(logConsumer);
            }
        }


        public void Done()
        {
            foreach (var logConsumer in AllConsumers)
            {
                logConsumer.Done();
            }
        }
    }
}
