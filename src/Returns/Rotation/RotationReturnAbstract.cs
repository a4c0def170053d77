/*
 * Abstract base for rotation returns, each with a validity flag and no CleanUp.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.Rotation
{
    public abstract class RotationReturnAbstract : IRotationReturn
    {
        public abstract Quaternion Rotation { get; }
        public abstract bool Valid { get; }
    }
}
