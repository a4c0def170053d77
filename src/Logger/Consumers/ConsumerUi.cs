namespace SeltaVel.Core.Logger.Consumers
{
    /// <summary>
    /// Counts logs that deserve the user's attention.
    /// </summary>
    public class ConsumerUi : AbstractLogConsumer
    {
        public int WorryingLogs = 0;

        public override bool TryProcessLog(Log log)
        {
            // There are 2 criteria to call the log worrying, 1 being priority, 2 is whether it has a popup.
            // We have developer popups and popups, which do and don't count respectively
            // Warnings are not helpful *worrying* e.g. "the tile didn't exist".
            if ((log.Priority > LogPriority.Warning && log.Options.HasAFlagNoGarbage(LogOptions.Popup)) ||
                log.Options.HasAFlagNoGarbage(LogOptions.PopupDev))
            {
                WorryingLogs++;
            }

            return true;
        }

        public override void Done()
        {
        }
    }
}
