/*
 * Kinds of physics test: velocity change, Newton and impulse.
 */
namespace SeltaVel.Core.Tests
{
    public enum TestType
    {
        VelocityChange,
        Newton,
        Impulse
    }
}
