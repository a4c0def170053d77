namespace SeltaVel.Core.Widgets
{
    /// <summary>
    /// A condition with the reason to show when it is not met.
    /// </summary>
    public interface IBoolWithReason
    {
        bool Okay { get; }

        string Reason { get; }
    }
}
