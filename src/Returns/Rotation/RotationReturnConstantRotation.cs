/*
 * A fixed rotation that is always valid, returned unchanged on every read.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.Rotation
{
    public class RotationReturnConstantRotation : RotationReturnAbstract
    {
        private Quaternion Q;
        public RotationReturnConstantRotation(Quaternion q)
        {
            Q = q;
        }

        public override bool Valid => true;
        public override Quaternion Rotation => Q;
    }
}
