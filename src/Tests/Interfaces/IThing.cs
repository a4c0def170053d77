/*
 * Redeclares B1 with new to hide the same-named member that both I1 and I2 declare.
 */
namespace SeltaVel.Core.Tests.Interfaces
{
    public interface IThing : I1, I2
    {
        new bool B1 { get; set; }
    }
}
