/*
 * Velocity computed on demand by caller-supplied functions. The validity function runs first, and
 * zero is returned when it reports false.
 */
using System;
using UnityEngine;

namespace SeltaVel.Core.Returns.Velocities
{
	public class VelocityReturnVelocity : VelocityReturnAbstract
	{
		private Func<Vector3> _fnReturn;
		private Func<bool> _fnValid;

		public override Vector3 Velocity => Valid ? _fnReturn.Invoke() : Vector3.zero;

		public override bool Valid => _fnValid.Invoke();

		public VelocityReturnVelocity(Func<Vector3> fnReturn, Func<bool> fnValid)
		{
			_fnReturn = fnReturn;
			_fnValid = fnValid;
		}

		public VelocityReturnVelocity(Func<Vector3> fnReturn)
		{
			_fnReturn = fnReturn;
			// Without a validity function, the source is always valid.
			_fnValid = () => true;
		}
	}
}
