/*
 * Emails a log to the developer when it carries the Email flag, skipping dev mode and unit tests,
 * and sends at most one email per distinct log hash.
 */
using System;
using SeltaVel.Core.Faults;
using Exception = System.Exception;


namespace SeltaVel.Core.Logger.Consumers
{
    public class ConsumerEmail : AbstractLogConsumer
    {
        private DecideWhenToEmail _logic = new DecideWhenToEmail();
        public bool IsDev = false;

        public void Setup(bool isDev)
        {
            IsDev = isDev;
        }

        public override bool TryProcessLog(Log log)
        {
            if (!IsDev && !Constants.Get.IsUnitTesting)
            {
                if (log.Options.HasAFlagNoGarbage(LogOptions.Email))
                {
                    // The hash is recorded during this check, before sending, so a repeat of the
                    // same hash is never emailed again.
                    if (_logic.DecideWhetherToUseEmail(log.Hash))
                    {
                        if (log.E != null)
                        {
                            EmailDeveloper.SendEmail(log.Message, log.E);
                        }
                        else
                        {
                            EmailDeveloper.SendEmail("Log message", log.Message, null);
                        }
                    }
                }
            }

            // This always returns true, so the stack moves past the log whether or not an email
            // was sent.
            return true;
        }

        public override void Done()
        {
        }
    }

}
