/*
 * A test interface with two bools, where B1 has the same name as I1's member.
 */
namespace SeltaVel.Core.Tests.Interfaces
{
    public interface I2
    {
        bool B1 { get; set; }

        bool B2 { get; set; }
    }
}
