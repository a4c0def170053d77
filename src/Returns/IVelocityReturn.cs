/*
 * A Unity velocity vector paired with a flag for whether it is valid.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns
{
    public interface IVelocityReturn
    {
        Vector3 Velocity { get; }

        bool Valid { get; }
    }
}
