namespace SeltaVel.Core.Collections
{
    /// <summary>
    /// A table seen without its item type.
    /// </summary>
    public interface ITable
    {
        int Count { get; }
    }
}
