/*
 * Supplies the squared horizontal distance of a constant-velocity target at each time step. Values
 * are filled into a static buffer 100 steps at a time as later steps are asked for. Because the
 * buffer is static, every new instance overwrites the entries that earlier ones wrote.
 */
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Core.Ballistics.External.AimingWithDrag
{
	public class TargetPosCalcer
	{
		private static double[] _targetSquareDistancesOverTime = new double[10000];
		private Vector3 _targetPosition;
		private Vector3 _targetShift;
		private int _index = 0;


		public TargetPosCalcer(float dt, Vector3 targetPosition, Vector3 targetVelocity)
		{
			_targetPosition = targetPosition;
			// The step offset is velocity × dt, so entry i is the squared x-z distance after i
			// steps; entry 0 is the start.
			_targetShift = targetVelocity * dt;

			_targetSquareDistancesOverTime[0] = _targetPosition.x * _targetPosition.x +
				_targetPosition.z * _targetPosition.z;
			_index = 1;
			CalcTargetDistances();
		}

		public double GetDistanceAtThisTimestep(int i)
		{
			// The buffer is extended by one block of 100 per request, so callers are expected to
			// step i up a little at a time, as the simulation loop does.
			if (_index <= i)
			{
				CalcTargetDistances();
			}

			return _targetSquareDistancesOverTime[i];
		}

		private void CalcTargetDistances()
		{
			// Extension stops near the 10000-entry limit and only logs a warning. Higher indices
			// are not recomputed.
			if (_index >= 9899)
			{
				AdvLogger.LogWarning("We have come way to close to the end of array.. investigate!",
					LogOptions._AlertDevInGame);
				return;
			}

			for (int i = 0; i < 100; i++)
			{
				_targetPosition += _targetShift;
				_targetSquareDistancesOverTime[_index++] =
					_targetPosition.z * _targetPosition.z + _targetPosition.x * _targetPosition.x;
			}
		}

	}
}
