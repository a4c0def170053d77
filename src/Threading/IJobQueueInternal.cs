namespace SeltaVel.Core.Threading
{
    /// <summary>
    /// The queue implementations that wrappers such as ReusableProducerConsumerQueue hold.
    /// </summary>
    public interface IJobQueueInternal : IJobQueueGeneric
    {
    }
}
