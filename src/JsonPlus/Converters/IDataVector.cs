/*
 * Holds a data array for JSON conversion, plus an OnDeserialized hook.
 */
namespace SeltaVel.Core.JsonPlus.Converters
{
    public interface IDataVector<T>
    {
        T[] Data { get; set; }

        void OnDeserialized();
    }
}
