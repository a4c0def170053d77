namespace SeltaVel.Core.Threading
{
    /// <summary>
    /// The queue as its users see it.
    /// </summary>
    public interface IJobQueue : IJobQueueGeneric
    {
    }
}
