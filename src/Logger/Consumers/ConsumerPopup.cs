/*
 * Raises error popups through a callback for logs flagged Popup, or PopupDev when running as a
 * developer. DecideWhenToPopUp rate-limits them per log hash. ConsumerDevLogic builds the coloured
 * tag that tells a developer whether a message would also reach customers.
 */
using System;


namespace SeltaVel.Core.Logger.Consumers
{
    public static class ConsumerDevLogic
    {
        /// <summary>
        /// Outside dev mode the result is always empty. In dev mode, a log flagged only for
        /// everyone gets the red customer tag, and any log flagged for devs gets the green dev-only
        /// tag, even if it is also flagged for everyone. A log with neither flag gets an empty
        /// string.
        /// </summary>
        public static string DevPrefix(bool isDevMode, bool happensAllTheTime, bool happensToDevs)
        {
            if (isDevMode)
            {
                if (happensAllTheTime && !happensToDevs)
                {
                    return "<color=red>[customer]</color>";
                }
                if (happensToDevs)
                {
                    return "<color=green>[dev only]</color>";
                }
            }

            return "";
        }
    }


    public class ConsumerPopup : AbstractLogConsumer
    {
        private bool _initiated = false;

        public Action<string, string, string, Exception> OnErrorWithException;

        private bool _isDeveloper;

        private DecideWhenToPopUp _logic = new DecideWhenToPopUp();
        public void Init(Action<string, string, string, Exception> onErrorWithException, bool isDeveloper)
        {
            OnErrorWithException = onErrorWithException;
            _isDeveloper = isDeveloper;

            _initiated = true;
        }

        public override bool TryProcessLog(Log log)
        {
            if (_initiated)
            {
                // During unit tests the log is consumed, but no popup is shown.
                if (!Constants.Get.IsUnitTesting)
                {
                    if (log.Options.HasAFlagNoGarbage(LogOptions.Popup) || (_isDeveloper && log.Options.HasAFlagNoGarbage(LogOptions.PopupDev)))
                    {
                        if (_logic.DecideWhetherToUsePopUp(log.Hash))
                        {
                            OnErrorWithException(
                                "Error " + ConsumerDevLogic.DevPrefix(_isDeveloper, log.Options.HasAFlagNoGarbage(LogOptions.Popup),
                                    log.Options.HasAFlagNoGarbage(LogOptions.PopupDev)), log.Message, log.StackTrace, log.E);
                        }
                    }
                }

                return true;
            }


            // Before Init, false holds the stack at this log so it is offered again on a later
            // pass.
            return false;
        }

        public override void Done()
        {
        }
    }
}
