/*
 * A velocity measurement that always reports zero and ignores priming.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns
{
    public class ZeroVelocityMeasurement : IVelocityMeasurement
    {
        public void Prime(Vector3 velocity)
        {
        }

        public Vector3 Measure()
        {
            return Vector3.zero;
        }

        public Vector3 Velocity { get; } = Vector3.zero;
    }
}
