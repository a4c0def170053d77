/*
 * Base consumer that leaves processing and shutdown to subclasses and stores each consumer's read
 * cursor.
 */
namespace SeltaVel.Core.Logger.Consumers
{
    public abstract class AbstractLogConsumer : ILogConsumer
    {

        public abstract bool TryProcessLog(Log log);

        public abstract void Done();

        public ulong NextIdToProcess { get; set; }
    }
}
