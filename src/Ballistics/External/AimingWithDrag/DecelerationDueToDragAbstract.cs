/*
 * Base for drag models. It caches air density × frontal area / mass once, while subclasses supply
 * the drag coefficient as a function of speed. Both GetVelocityChange overloads return the speed
 * lost over dt rather than the new speed, so callers subtract the result.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Units;
using UnityEngine;

namespace SeltaVel.Core.Ballistics.External.AimingWithDrag
{
	public abstract class DecelerationDueToDragAbstract : IDecelerationDueToDrag
	{
		protected Mass _m;
		protected Length _d;
		protected Area _a;
		protected float _velocityCacheCache;


		protected float _airDensity = 1.205f;

		protected DecelerationDueToDragAbstract(Mass m, Length d)
		{
			_m = m;
			_d = d;
			_a = Area.CircleDiameter(_d);
			// This product is fixed for the object's life because mass, diameter and air density
			// do not change after construction.
			_velocityCacheCache = (float)(_airDensity * _a.MetersSquared / _m.Kg);
		}

		public abstract float GetDragCoefficient(float velocity);

		public virtual Vector3 GetVelocityChange(Vector3 velocity, float dt)
		{
			float vMag = velocity.magnitude;
			// The loss is v · (ρA/m) · (|v|·Cd/2) · dt, which is quadratic drag deceleration over
			// one step.
			float delKx = vMag * GetDragCoefficient(vMag) / 2 * dt;

			Vector3 decVelocity = velocity * _velocityCacheCache * delKx;

			// When one step would remove more than the whole velocity, 95% is returned instead, so
			// subtracting it leaves 5% of the speed with its direction unchanged.
			if (decVelocity.sqrMagnitude > velocity.sqrMagnitude)
			{
				AdvLogger.LogInfo("Setting velocity to near 0 as drag way too high. See DragDiscrepency.m");
				return velocity * 0.95f;
			}

			return decVelocity;
		}

		public virtual Speed GetVelocityChange(Speed vMag, float dt)
		{
			double delKx = vMag.MetresPerSecond * GetDragCoefficient((float)vMag.MetresPerSecond) / 2 * dt;

			// This is the same quadratic loss on a scalar speed, with the same 95% cap below.
			Speed decVelocity = vMag * _velocityCacheCache * delKx;

			if (decVelocity.MetresPerSecond > vMag.MetresPerSecond)
			{
				AdvLogger.LogInfo("Setting velocity to near 0 as drag way too high. See DragDiscrepency.m");
				return vMag * (0.95f);
			}

			return decVelocity;
		}
	}
}
