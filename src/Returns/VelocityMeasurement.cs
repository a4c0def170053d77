/*
 * Estimates velocity from a universe position return in double precision over cached game time,
 * returning single-precision vectors. Each Measure differences against the previous sample, and
 * Prime seeds Velocity.
 */
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Returns
{
    public class VelocityMeasurement : IVelocityMeasurement
    {
        private readonly IUniversePositionReturn _fnPosition;
        private Vector3d _lastPosition;
        private float _lastTime;

        public Vector3 Velocity { get; private set; }

        public VelocityMeasurement(IUniversePositionReturn fnPosition)
        {
            _fnPosition = fnPosition;
            // The first sample is taken at construction, so the first Measure measures from that
            // moment.
            _lastPosition = _fnPosition.Position;
            _lastTime = GameTimer.Instance.TimeCache;
        }

        public Vector3 Measure()
        {
            var now = GameTimer.Instance.TimeCache;

            // Without a time step the last Velocity is kept, which avoids dividing by zero.
            if (now > _lastTime)
            {
                var pos = _fnPosition.Position;
                // The subtraction and division stay in double before ToSingle converts the result.
                // For example, moving 10 units in 2 seconds gives 5 units per second.
                Velocity = ((pos - _lastPosition) / (double)(now - _lastTime)).ToSingle();
                _lastPosition = pos;
                _lastTime = now;
            }

            return Velocity;
        }

        /// <summary>
        /// Only Velocity changes; the next Measure after time advances overwrites it.
        /// </summary>
        public void Prime(Vector3 velocityPrimer)
        {
            Velocity = velocityPrimer;
        }
    }
}
