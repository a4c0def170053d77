namespace SeltaVel.Core.Logger
{
    /// <summary>
    /// A reader of the shared LogStack that keeps its own position.
    /// </summary>
    public interface ILogConsumer
    {
        /// <summary>
        /// Returns whether the consumer is finished with logs on this...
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
