/*
 * A double-precision universe position paired with a flag for whether it is valid.
 */
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Returns
{
    public interface IUniversePositionReturn
    {
        Vector3d Position { get; }

        bool Valid { get; }
    }
}
