/*
 * Takes log entries one at a time, keeps a ulong id of the next one to handle, and signals when it
 * is Done.
 */
namespace SeltaVel.Core.Logger
{
    public interface ILogConsumer
    {
        ulong NextIdToProcess { get; set; }

        bool TryProcessLog(Log log);
        void Done();
    }
}
