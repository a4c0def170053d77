/*
 * A rotation return that is never valid and always reports the identity rotation.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.Rotation
{
    public class RotationReturnInvalid : RotationReturnAbstract
    {
        public override Quaternion Rotation => Quaternion.identity;

        public override bool Valid => false;
    }
}
