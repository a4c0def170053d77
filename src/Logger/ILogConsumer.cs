namespace SeltaVel.Core.Logger
{
    /// <summary>
    /// A reader of the shared LogStack that keeps its own position.
    /// Each consumer holds its own next id as a ulong, so one consumer's position never moves
    /// another's.
    /// </summary>
    public interface ILogConsumer
    {
        /// <summary>
        /// Returns whether the consumer is finished with logs on this...
        /// Returns false when the log was not processed.
        /// </summary>
        bool TryProcessLog(Log log);

        /// <summary>
        /// The log manager is finished with this consumer
        /// </summary>
        void Done();

        /// <summary>
        /// The log id that this consumer is waiting to process
        /// </summary>
        ulong NextIdToProcess { get; set; }
    }
}
