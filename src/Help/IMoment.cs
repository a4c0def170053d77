/*
 * Mass source at a Vector3i local position, with a liveness flag.
 */
using SeltaVel.Core.Types;
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Help;

public interface IMoment
{
	Mass GetTotalMassOfParts();

	Vector3i LocalPosition { get; }

	bool IsAlive { get; }
}
