/*
 * Energy per volume; joules per cubic metre is the only member.
 */
namespace SeltaVel.Core.Units
{
    public enum EnergyPerVolumeUnit
    {
        JPerM3
    }
}
