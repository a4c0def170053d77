/*
 * Holds the shared data array size constant of 500 elements.
 */
namespace SeltaVel.Core.Serialisation.AsDouble
{
    public static class DiskArrayBase
    {
        public const int DATA_ARRAY_SIZE = 500;
    }
}
