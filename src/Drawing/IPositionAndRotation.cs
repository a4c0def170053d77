/*
 * A position and rotation pair that can be deep-copied.
 */
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
    public interface IPositionAndRotation
    {
        IPositionAndRotation DeepCopy();

        Vector3 Position { get; set; }

        Quaternion Rotation { get; set; }
    }
}
