/*
 * A Unity rotation result with a flag for whether it is valid.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns
{
    public interface IRotationReturn
    {
        Quaternion Rotation { get; }

        bool Valid { get; }
    }
}
