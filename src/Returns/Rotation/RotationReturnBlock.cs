/*
 * Supplies a block's world rotation, with validity decided by the same requirement rules as the
 * block position return. The block reference is readonly and has no CleanUp.
 */
using SeltaVel.Core.Returns.Interfaces;
using UnityEngine;

namespace SeltaVel.Core.Returns.Rotation
{
    public class RotationReturnBlock : RotationReturnAbstract
    {
        private readonly PositionReturnBlockValidRequirement _requirement;
        private readonly IBlockForReturns _b;

        public RotationReturnBlock(IBlockForReturns B, PositionReturnBlockValidRequirement requirement)
        {
            _b = B;
            _requirement = requirement;
        }

        /// <summary>
        /// Defaults to the Any requirement, so validity follows whether the construct exists.
        /// </summary>
        public RotationReturnBlock(IBlockForReturns B)
        {
            _b = B;
            _requirement = PositionReturnBlockValidRequirement.Any;
        }

        public override Quaternion Rotation
        {
            get
            {
                // The rotation depends only on ConstructExists, not on the requirement, and falls
                // back to identity.
                if (_b.ConstructExists)
                {
                    return _b.GameWorldRotation;
                }
                else
                {
                    return Quaternion.identity;
                }
            }
        }

        public override bool Valid
        {
            get
            {
                // Unlike the block position return, there is no null check on the block.
                if (_requirement == PositionReturnBlockValidRequirement.Alive)
                {
                    return _b.IsAlive;
                }
                else if (_requirement == PositionReturnBlockValidRequirement.Dead)
                {
                    // Dead means no longer alive but still not deleted.
                    return !_b.IsAlive && _b.IsNotDeleted;
                }
                else if (_requirement == PositionReturnBlockValidRequirement.Any)
                {
                    return _b.ConstructExists;
                }
                else
                {
                    // A requirement value not handled above is never valid.
                    return false;
                }
            }
        }
    }
}
