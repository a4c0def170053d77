/*
 * Reports a block's world pose and whether the block meets the chosen requirement: alive, dead but
 * not deleted, or its construct still existing. Pose reads fall back to the origin and identity
 * when the construct is gone. CleanUp drops the block, so Valid becomes false.
 */
using SeltaVel.Core.Returns.Interfaces;
using UnityEngine;

namespace SeltaVel.Core.Returns.PositionAndRotation
{
	public class PositionAndRotationReturnBlock : PositionAndRotationReturnAbstract
	{
		private PositionReturnBlockValidRequirement _requirement;
		private IBlockForReturns _b;

		public PositionAndRotationReturnBlock(IBlockForReturns B, PositionReturnBlockValidRequirement requirement)
		{
			_b = B;
			_requirement = requirement;
		}

		public PositionAndRotationReturnBlock(IBlockForReturns B)
		{
			_b = B;
			// The default requirement only needs the block's construct to exist.
			_requirement = PositionReturnBlockValidRequirement.Any;
		}

		public override Vector3 Position
		{
			get
			{
				if (_b.ConstructExists)
				{
					return _b.GameWorldPosition;
				}
				return Vector3.zero;
			}
		}

		public override Quaternion Rotation
		{
			get
			{
				if (_b.ConstructExists)
				{
					return _b.GameWorldRotation;
				}
				return Quaternion.identity;
			}
		}

		public override bool Valid
		{
			get
			{
				if (_b == null)
					return false;
				else if (_requirement == PositionReturnBlockValidRequirement.Alive)
				{
					return _b.IsAlive;
				}
				if (_requirement == PositionReturnBlockValidRequirement.Dead)
				{
					return !_b.IsAlive && _b.IsNotDeleted;
				}
				if (_requirement == PositionReturnBlockValidRequirement.Any)
				{
					return _b.ConstructExists;
				}
				// Any other requirement value counts as invalid.
				return false;
			}
		}

		public override void CleanUp()
		{
			_b = null;
		}
	}
}
