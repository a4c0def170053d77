/*
 * Source that is never valid and always reports universal zero, so callers should check Valid
 * first.
 */
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;

namespace SeltaVel.Core.Returns.UniversePositions
{
	public class UniversePositionReturnInvalid : UniversePositionReturnAbstract
	{
		public override Vector3d Position => Vector3d.Zero;

		public override bool Valid => false;
	}
}
