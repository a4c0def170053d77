/*
 * Names the two locations, disk or memory, for compilation.
 */
namespace SeltaVel.Core.Compilation
{
    public enum Location
    {
        Disk,
        Memory
    }
}
