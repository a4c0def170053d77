/*
 * Keeps an object's linear and angular velocity along with values derived from them. The values
 * are filled either straight from rigidbody data or by differencing a tracked point's position
 * between calls, using the game timer's cached time. When the object has a global position, Update
 * differences universal double-precision coordinates. Otherwise it differences Unity coordinates.
 * Both inputs then feed the same set of derived properties, written under a lock on the instance.
 * Shifted clears the stored positions so that the next Update only records a new baseline.
 */
using SeltaVel.Core.Maths;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
    public class ConstructableVelocities : IVelocities
    {
        public Vector3 VelocityVector { get; private set; }
        public Vector3 VelocityVectorNormalised { get; private set; }
        public float ForwardVelocity { get; private set; }
        public float VelocityMagnitude { get; private set; }
        public Vector3 LocalVelocityVector { get; private set; }
        public Vector3 GroundVelocityVector { get; private set; }
        public Vector3 LocalAngularVelocityVector { get; private set; }
        public Vector3 AngularVelocity { get; private set; }
        /// <summary>
        /// Last sampled universal position. Vector3d.Zero here means no sample is held yet.
        /// </summary>
        private Vector3d _lastUniversalPosition;
        private Vector3 _lastUnityPosition;
        /// <summary>
        /// Cached game time of the previous Update call, used to compute elapsed time.
        /// </summary>
        private float _lastTime = 0;

        public float VelocityInParticularDirection(Vector3 direction)
        {
            // Dot product with the velocity. With a unit direction this is the speed along it,
            // e.g. velocity (3,0,4) and direction (0,0,1) give 4.
            return Vector3.Dot(VelocityVector, direction);
        }

        /// <summary>
        /// After a shift, clearing both baselines makes the next Update store a fresh sample
        /// instead of dividing a jump across the shift by elapsed time.
        /// </summary>
        public void Shifted()
        {
            _lastUnityPosition = Vector3.zero;
            _lastUniversalPosition = Vector3d.Zero;
        }

        //Gets the velocity from the rigidbody directly and also gets the angular velocity)
        public void UpdateFromRigidbody(IThreadedGameObject iSafe, Vector3 velocityVector, Vector3 angularVelocity)
        {
            lock (this)
            {
                VelocityVector = velocityVector;
                VelocityVectorNormalised = VelocityVector.normalized;
                VelocityMagnitude = VelocityVector.magnitude;
                LocalVelocityVector = iSafe.SafeGlobalDirectionToLocalDirection(VelocityVector);
                // Forward speed is the z component of the velocity in the object's local axes.
                ForwardVelocity = LocalVelocityVector.z;
                AngularVelocity = angularVelocity;
                LocalAngularVelocityVector = iSafe.SafeGlobalDirectionToLocalDirection(AngularVelocity);
                // Undoes only the yaw part of the object's rotation, so the result is the velocity
                // relative to its heading, with pitch and roll left in world axes.
                GroundVelocityVector = QuaternionSafe.Inverse(QuaternionSafe.Euler(0, QuaternionSafe.eulerAngles(iSafe.SafeRotation).y, 0)) * VelocityVector;
            }
        }

        public void Update(IThreadedGameObject iSafe, Vector3 lcom, Vector3 angularVelocity)
        {
            // The stored time is advanced before the zero check, so a skipped call still moves the
            // reference time forward.
            var timePassed = GameTimer.Instance.TimeCache - _lastTime;
            _lastTime = GameTimer.Instance.TimeCache;

            // A zero interval would divide by zero below, so the call returns and every property
            // keeps its previous value.
            if (timePassed == 0)
                return;

            lock (this)
            {
                if (iSafe.GlobalPosition != null)
                {
                    // Universal position of the local point lcom, taken with identity rotation.
                    Vector3d d = iSafe.GlobalPosition.GetCoordOfLocalPoint(lcom, Quaternion.identity).UniversalPosition;

                    // The first sample after construction or a shift only sets the baseline. The
                    // return also skips the derived-value block.
                    if (_lastUniversalPosition == Vector3d.Zero)
                    {
                        _lastUniversalPosition = d;
                        return;
                    }
                    else
                    {
                        Vector3d a = d - _lastUniversalPosition;
                        // Displacement per second is reduced to single precision and turned into a
                        // direction in the position's frame, e.g. 10 units moved in 0.5 s gives 20
                        // units/s.
                        VelocityVector = iSafe.GlobalPosition.GetFrame().UniversalDirectionToFrameDirection((a / timePassed).ToSingle());
                        _lastUniversalPosition = d;
                    }
                }
                else
                {
                    // Fallback when there is no global position: the point is tracked in Unity
                    // world coordinates instead.
                    Vector3 newUnityPosition = iSafe.SafeLocalToGlobal(lcom);

                    if (_lastUnityPosition == Vector3.zero)
                    {
                        _lastUnityPosition = newUnityPosition;
                        return;
                    }
                    else
                    {
                        // Finite difference in Unity space, with the same first-sample rule as the
                        // universal path.
                        VelocityVector = (newUnityPosition - _lastUnityPosition) / timePassed;
                        _lastUnityPosition = newUnityPosition;
                    }
                }

             
                VelocityVectorNormalised = VelocityVector.normalized;
                VelocityMagnitude = VelocityVector.magnitude;
                LocalVelocityVector = iSafe.SafeGlobalDirectionToLocalDirection(VelocityVector);
                ForwardVelocity = LocalVelocityVector.z;
                // Angular velocity is taken as passed in, not differenced.
                AngularVelocity = angularVelocity;
                LocalAngularVelocityVector = iSafe.SafeGlobalDirectionToLocalDirection(AngularVelocity);
                GroundVelocityVector = QuaternionSafe.Inverse(QuaternionSafe.Euler(0, QuaternionSafe.eulerAngles(iSafe.SafeRotation).y, 0)) * VelocityVector;
            }
        }

        public void CleanUp()
        {
        
        }
    }
}
