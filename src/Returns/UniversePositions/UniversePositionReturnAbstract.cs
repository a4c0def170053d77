/*
 * Base for sources of a double-precision universal position with a validity flag.
 */
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Returns.UniversePositions
{
	public abstract class UniversePositionReturnAbstract : IUniversePositionReturn
	{
		public abstract Vector3d Position { get; }

		public abstract bool Valid { get; }
	}
}
