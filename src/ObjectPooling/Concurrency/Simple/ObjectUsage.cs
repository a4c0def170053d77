namespace SeltaVel.Core.ObjectPooling.Concurrency.Simple
{
    /// <summary>
    /// Free is the first member, so a default value reads as available.
    /// </summary>
    public enum ObjectUsage
    {
        Free, // anyone can get this
        StillInUse // the old poolee is still using it.
    }
}
