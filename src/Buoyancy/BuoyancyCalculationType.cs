/*
 * Names the two buoyancy calculation modes a calculator can report.
 */
namespace SeltaVel.Core.Buoyancy
{
    public enum BuoyancyCalculationType
    {
        Full,
        Sparse
    }
}
