/*
 * Estimates velocity by differencing successive positions from a position return over the cached
 * game time. The constructor records the first sample, and each Measure call compares against the
 * previous one. Prime can seed Velocity before enough time has passed for a real measurement.
 */
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Core.Returns
{
    public class FrameVelocityMeasurement : IVelocityMeasurement
    {
        private readonly IPositionReturn _fnPosition;
        private Vector3 _lastPosition;
        private float _lastTime;

        public Vector3 Velocity { get; private set; }

        /// <summary>
        /// Reads the position and time immediately, so the first Measure call differences against
        /// the moment of construction.
        /// </summary>
        public FrameVelocityMeasurement(IPositionReturn fnPosition)
        {
            _fnPosition = fnPosition;
            _lastPosition = _fnPosition.Position;
            _lastTime = GameTimer.Instance.TimeCache;
        }

        public Vector3 Measure()
        {
            var now = GameTimer.Instance.TimeCache;

            // When the cached time has not advanced, the division is skipped and the previous
            // Velocity is returned, which also avoids dividing by zero.
            if (now > _lastTime)
            {
                var pos = _fnPosition.Position;
                // For example, moving from (0,0,0) to (2,0,0) over 0.5 seconds gives a velocity of
                // (4,0,0).
                Velocity = (pos - _lastPosition) / (now - _lastTime);
                _lastPosition = pos;
                _lastTime = now;
            }

            return Velocity;
        }

        /// <summary>
        /// Overrides only the reported Velocity; the stored position and time are untouched, so the
        /// next Measure after time advances replaces it.
        /// </summary>
        public void Prime(Vector3 velocityPrimer)
        {
            Velocity = velocityPrimer;
        }
    }
}
