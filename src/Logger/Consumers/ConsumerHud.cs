/*
 * Passes flagged log messages to a display callback supplied by Initialise. Hud logs reach
 * everyone, while HudDev logs reach only developers; in developer mode a coloured tag is added in
 * front.
 */
using System;


namespace SeltaVel.Core.Logger.Consumers
{
    public class ConsumerHud : AbstractLogConsumer
    {
        private Action<string> _toDisplay;

        private bool _isDeveloper;


        public void Initialise(Action<string> toDisplay, bool isDeveloper)
        {
            _toDisplay = toDisplay;
            _isDeveloper = isDeveloper;
        }

        public override bool TryProcessLog(Log log)
        {
            if (_toDisplay != null)
            {
                if (log.Options.HasAFlagNoGarbage(LogOptions.Hud) || (_isDeveloper && log.Options.HasAFlagNoGarbage(LogOptions.HudDev)))
                {
                    // For a player the prefix is empty, so the text starts with a space. A
                    // developer seeing a HudDev log gets the green dev-only tag.
                    string toDisplay = ConsumerDevLogic.DevPrefix(_isDeveloper, log.Options.HasAFlagNoGarbage(LogOptions.Hud), log.Options.HasAFlagNoGarbage(LogOptions.HudDev)) + " " + log.Message;

                    _toDisplay(toDisplay);
                }

                return true;
            }


            // With no callback yet, false makes the stack stop at this log and retry it on a later
            // pass instead of skipping it.
            return false;
        }

        public override void Done()
        {
        }
    }
}
