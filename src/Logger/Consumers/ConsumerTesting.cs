/*
 * Collects logs flagged FailTesting during unit tests and lets a test declare messages it expects,
 * so those are counted instead of treated as failures. A test registers expectations with
 * ThisErrorIsExpected before the logs arrive. It then calls CheckExpectedErrorsHappened, which
 * throws one of the exception types defined here if a failing log was kept or an expected count
 * was not met.
 */
using System;
using System.Collections.Generic;
using Debug = System.Diagnostics.Debug;

namespace SeltaVel.Core.Logger.Consumers
{
    public class BackgroundThreadCaughtException : Exception
    {
        public BackgroundThreadCaughtException(string message)
            : base(message)
        {
        }


        public BackgroundThreadCaughtException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    public class ExceptionNotFoundException : Exception
    {
        public ExceptionNotFoundException(string message)
            : base(message)
        {
        }


        public ExceptionNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    public class UnitTestFailedException : Exception
    {
        public UnitTestFailedException(string message)
            : base(message)
        {
        }


        public UnitTestFailedException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// An expected count of -1 accepts any number of matches. OccurancesFound is incremented by
    /// ConsumerTesting as matching logs arrive.
    /// </summary>
    public class ExpectedError
    {
        public ExpectedError(string contents, int occurances)
        {
            Contents = contents;
            OccurancesExpected = occurances;
        }

        public string Contents { get; }
        public int OccurancesExpected { get; }

        public int OccurancesFound { get; set; }
    }

    public class ConsumerTesting : AbstractLogConsumer
    {
        /// <summary>
        /// If this is true (default) then all errors will fail all tests, except those we have expected errors.
        /// Set this to false if you need to work with log errors (which is weird) or there are errors that we don't care about.
        /// </summary>
        public bool FailUnitTests { get; set; } = true;

        public readonly List<Log> FailingLogs = new List<Log>();

        public int ErrorCount
        {
            get => FailingLogs.Count;
        }

        private readonly List<ExpectedError> _expectedErrors = new List<ExpectedError>();

        /// <summary>
        /// Failing logs are checked first, and only the first one is reported. Both lists are
        /// cleared before throwing so the next test starts empty. Expectations are cleared only on
        /// a mismatch, so after a passing check they stay registered.
        /// </summary>
        public void CheckExpectedErrorsHappened()
        {
            if (FailUnitTests)
            {
                if (ErrorCount >= 1)
                {
                    var log = FailingLogs[0];
                    FailingLogs.Clear();
                    _expectedErrors.Clear();

                    throw new BackgroundThreadCaughtException("Background (?) error caught: " + log.Message, log.E);
                }
            }

            for (int i = 0; i < _expectedErrors.Count; i++)
            {
                var error = _expectedErrors[i];
                // For example, expecting 2 logs containing "tile" when 3 arrived throws "We
                // expected 2 errors containing "tile" but found 3".
                if (error.OccurancesExpected != error.OccurancesFound && error.OccurancesExpected != -1)
                {
                    _expectedErrors.Clear();

                    throw new ExceptionNotFoundException(
                        $"We expected {error.OccurancesExpected} errors containing \"{error.Contents}\" but found {error.OccurancesFound}");
                }
            }
        }

        public void ThisErrorIsExpected(string contents, int occurances)
        {
            _expectedErrors.Add(new ExpectedError(contents, occurances));
        }

        /// <summary>
        /// Matching is a plain substring test. One log can match several expectations and counts
        /// toward each of them.
        /// </summary>
        public override bool TryProcessLog(Log log)
        {
            foreach (var error in _expectedErrors)
            {
                if (log.Message.Contains(error.Contents))
                {
                    error.OccurancesFound++;
                    // A matched log loses its FailTesting flag here, so the check below does not
                    // keep it as failing.
                    log.Options &= ~LogOptions.FailTesting;
                }
            }

            if (log.Options.HasAFlagNoGarbage(LogOptions.FailTesting))
            {
                FailingLogs.Add(log);
            }

            return true;
        }

        public override void Done()
        {
        }

        /// <summary>
        /// Only kept failing logs are searched, so messages that matched an expectation are never
        /// found here.
        /// </summary>
        public bool CheckWeHaveThrownThis(string contains)
        {
            foreach (Log log in FailingLogs)
            {
                if (log.Message.Contains(contains))
                {
                    return true;
                }
            }


            return false;
        }

        public void ResetFailingLogs()
        {
            FailingLogs.Clear();
        }
    }
}
