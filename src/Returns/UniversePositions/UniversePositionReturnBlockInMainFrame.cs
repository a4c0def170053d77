/*
 * Gives a block's position in universal coordinates by converting its world position through the
 * current main frame. Validity follows the chosen requirement, the same as in the block pose
 * source. Returns universal zero once the construct no longer exists.
 */
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;

namespace SeltaVel.Core.Returns.UniversePositions
{
	public class UniversePositionReturnBlockInMainFrame : UniversePositionReturnAbstract
	{
		private readonly PositionReturnBlockValidRequirement _requirement;
		private readonly IBlockForReturns _b;

		public UniversePositionReturnBlockInMainFrame(IBlockForReturns B, PositionReturnBlockValidRequirement requirement)
		{
			_b = B;
			_requirement = requirement;
		}

		public UniversePositionReturnBlockInMainFrame(IBlockForReturns B)
		{
			_b = B;
			// The default requirement only needs the block's construct to exist.
			_requirement = PositionReturnBlockValidRequirement.Any;
		}

		public override Vector3d Position
		{
			get
			{
				if (_b.ConstructExists)
				{
					return PlanetList.MainFrame.FramePositionToUniversalPosition(_b.GameWorldPosition);
				}
				return Vector3d.Zero;
			}
		}

		public override bool Valid
		{
			get
			{
				if (_requirement == PositionReturnBlockValidRequirement.Alive)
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
				// Unrecognised requirement values are treated as invalid.
				return false;
			}
		}
	}
}
