/*
 * A minimal pool contract with only TearDown, and no location or transform as IPool has.
 */
namespace SeltaVel.Core.Pooling
{
    public interface ISimplePool
    {
        void TearDown();
    }
}
