using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Help;

using UnityEngine;

// This class calculates azimuth and elevation of an object. It also allows
// for a global change in position to be converted into a local azimuth and elevation change.
namespace SeltaVel.Core.Help
{
    public class SphereMaths
    {
        private readonly float _radius;

        public SphereMaths(float radius)
        {
            _radius = radius;
        }

        /// <summary>
        /// This fn lets us find the global rotation, given a change in angle, relative to the direction of travel at the start of the change
        /// </summary>
        /// <param name="az">the azimuth of the move</param>
        /// <param name="el">the elevation of the move</param>
        /// <param name="azDesired">the azimuth position change in the frame, relative to the direction of travel as defined by the forward function. We are assuming the angles are not
        /// in an excessive range, as we aren't going back on themselves </param>
        /// <param name="elDesired">the elevation position change in the frame, relative to the direction of travel at the beginning as defined by the forward function</param>
        /// <returns></returns>
        public Quaternion RotationOfTravelInScene(float az, float el, float azDesired, float elDesired)
        {
            var rOld = Quaternion.Euler(el, az, 0);

            Quaternion rNew = Quaternion.Euler(elDesired, azDesired, 0);


            // Only a tenth of the way toward the desired rotation is taken, so the result gives a
            // direction rather than the full move.
            Quaternion rFinal = Quaternion.Slerp(rOld, rNew, 0.1f);


            var oldPosition = rOld * Vector3.forward * _radius;
            var newPosition = rFinal * Vector3.forward * _radius;


            var fwdOld = rOld * Vector3.forward;

            var forward = ForwardCalc(az, el);
            var rFwd = Quaternion.LookRotation(forward, fwdOld);

            var desiredTravelLocal = Transforms.GlobalToLocal(newPosition, oldPosition, rFwd);
            // Dropping the local y keeps travel on the surface tangent plane and leaves out radial
            // motion.
            desiredTravelLocal.y = 0;

            return Quaternion.LookRotation(desiredTravelLocal, Vector3.up);
        }


        //Returns a forward that lets us calculate the local change from the global change
        public Vector3 ForwardCalc(float az, float el)
        {
            // Elevation is brought into -180..180 so the clamp below compares like with like.
            el = Angles.FixRot180To180(el);

            // A half-degree step lower in elevation, clamped at -90, gives a nearby point; the
            // normalised difference is the local forward direction.
            var newEl = Mathf.Max(el - 0.5f, -90);

            var r1 = Quaternion.Euler(el, az, 0);
            var r2 = Quaternion.Euler(newEl, az, 0);

            var f1 = r1 * Vector3.forward * _radius;
            var f2 = r2 * Vector3.forward * _radius;
            return (f2 - f1).normalized;
        }



        public void PositionChangeToAzElChange(Vector3 dirInUnityFrame, ref float az, ref float el)
        {
            Quaternion r1 = Quaternion.Euler(el, az, 0);
            Vector3 f1 = r1 * Vector3.forward;
            Vector3 p1 = f1 * _radius;

            Vector3 forward = ForwardCalc(az, el);
            // Using the outward position as the up hint makes the frame's up the sphere normal.
            Quaternion rFwd = Quaternion.LookRotation(forward, f1);

            Vector3 diffInSceneFrame = Transforms.LocalDirectionToGlobalDirection(dirInUnityFrame, rFwd);

            Vector3 p2 = p1 + diffInSceneFrame;
            // p2 is not projected back onto the sphere; only its direction sets the new azimuth
            // and elevation.
            Quaternion rFinal = Quaternion.LookRotation(p2, Vector3.up);

            Vector3 euler = rFinal.eulerAngles;


            az = euler.y;
            // eulerAngles returns 0..360, so elevations below the horizon come back as values near
            // 360.
            el = euler.x;
        }

        public Vector3 AzElChangeToPositionChange(float oldAz, float oldEl, float az, float el)
        {
            Quaternion rOld = Quaternion.Euler(oldEl, oldAz, 0);
            Vector3 fwdOld = rOld * Vector3.forward;

            var oldPosition = fwdOld * _radius;

            var forward = ForwardCalc(az, el);
            Quaternion rFwd = Quaternion.LookRotation(forward, fwdOld);

            Quaternion rNew = Quaternion.Euler(el, az, 0);

            var newPosition = rNew * Vector3.forward * _radius;

            var desiredTravelLocal = Transforms.GlobalToLocal(newPosition, oldPosition, rFwd);
            desiredTravelLocal.y = 0;

            // Negated so the result points along the travel from the old angles to the new ones in
            // the ForwardCalc frame.
            return -desiredTravelLocal;
        }
    }
}
