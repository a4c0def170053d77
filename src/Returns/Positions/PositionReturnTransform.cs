/*
 * Follows a Unity transform's world position until it is destroyed or CleanUp drops it.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
    public class PositionReturnTransform : PositionReturnAbstract
    {
        private Transform _t;

        public PositionReturnTransform(Transform transform)
        {
            _t = transform;
        }

        /// <summary>
        /// Unity's overloaded null check also turns false after the transform is destroyed.
        /// </summary>
        public override bool Valid => _t != null;

        public override void CleanUp()
        {
            _t = null;
        }

        public override Vector3 Position => Valid ? _t.position : Vector3.zero;
    }
}
