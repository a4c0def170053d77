/*
 * Reads a construct's rotation through SafeRotation, valid while the construct is held and exists.
 */
using SeltaVel.Core.Returns.Interfaces;
using UnityEngine;

namespace SeltaVel.Core.Returns.Rotation
{
    public class RotationReturnConstruct : RotationReturnAbstract
    {
        private IConstructForReturns _c;

        public RotationReturnConstruct(IConstructForReturns C)
        {
            _c = C;
        }

        /// <summary>
        /// There is no CleanUp here, so the reference only changes through construction.
        /// </summary>
        public override bool Valid => _c != null && _c.Exists;

        public override Quaternion Rotation
        {
            get
            {
                // Existence is rechecked on every read, and an invalid construct yields identity.
                if (Valid)
                {
                    return _c.SafeRotation;
                }
                else
                {
                    return Quaternion.identity;
                }
            }
        }
    }
}
