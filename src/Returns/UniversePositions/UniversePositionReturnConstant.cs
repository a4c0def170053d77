/*
 * Fixed universal position given at construction; always valid and independent of any frame.
 */
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Returns.UniversePositions
{
	public class UniversePositionReturnConstant : UniversePositionReturnAbstract
	{
		public UniversePositionReturnConstant(Vector3d position)
		{
			Position = position;
		}

		public override Vector3d Position { get; }

		public override bool Valid => true;
	}
}
