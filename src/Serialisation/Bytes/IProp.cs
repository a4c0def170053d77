/*
 * A property's slot in a byte array, given by a start element and an element count; the count is a
 * byte, so it cannot exceed 255.
 */
namespace SeltaVel.Core.Serialisation.Bytes
{
    public interface IProp
    {
        uint StartElement { get; set; }

        byte ElementCount { get; set; }
    }

    public interface IProp<T> : IProp
    {
        T Get();

        void Set(T newValue);

        T GetMax();

        T LoadedValue { get; }
    }
}
