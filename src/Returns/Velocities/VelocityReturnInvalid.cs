/*
 * Velocity source that is never valid and always reports zero.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.Velocities
{
	public class VelocityReturnInvalid : VelocityReturnAbstract
	{
		public override Vector3 Velocity => Vector3.zero;

		public override bool Valid => false;
	}
}
