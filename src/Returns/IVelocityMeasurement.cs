/*
 * A velocity measurement that is primed with a starting velocity and then measured on demand.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns
{
    public interface IVelocityMeasurement
    {
        Vector3 Velocity { get; }
        void Prime(Vector3 velocity);
        Vector3 Measure();
    }
}
