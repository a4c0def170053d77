/*
 * Base for velocity sources that report a vector and a validity flag.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.Velocities
{
	public abstract class VelocityReturnAbstract : IVelocityReturn
	{
		public abstract Vector3 Velocity { get; }

		public abstract bool Valid { get; }
	}
}
