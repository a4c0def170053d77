/// <summary>
/// The part of an ObjectsPool that does not depend on its item type.
/// </summary>
public interface IObjectsPool
{
    int PoolCapacity { get; }

    int AvailableObjectsInPool { get; }

    void Clear();
}
