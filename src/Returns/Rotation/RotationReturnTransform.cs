/*
 * Follows a Unity transform's rotation, falling back to identity once it is destroyed.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.Rotation
{
    public class RotationReturnTransform : RotationReturnAbstract
    {
        private Transform _t;
        public RotationReturnTransform(Transform T)
        {
            _t = T;
        }

        public override bool Valid => _t != null;
        public override Quaternion Rotation => Valid ? _t.rotation : Quaternion.identity;
    }
}
