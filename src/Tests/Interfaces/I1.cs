/*
 * A test interface with a single settable bool.
 */
namespace SeltaVel.Core.Tests.Interfaces
{
    public interface I1
    {
        bool B1 { get; set; }
    }
}
