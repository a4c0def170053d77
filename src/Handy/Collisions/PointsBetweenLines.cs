using UnityEngine;

namespace SeltaVel.Core.Handy.Collisions
{
    /// <summary>
    /// Closest approach of two tracks; the results are kept in the fields after each call.
    /// </summary>
    public class PointsBetweenLines
    {
        /// <summary>
        /// Negative when the closest approach is already past.
        /// </summary>
        public float ClosestApproachTime;
        public float ClosestApproachDistance;
        public Vector3 ClosestApproachPointTrk1;
        public Vector3 ClosestApproachPointTrk2;

        public void ClosestApproachDistanceOfTwoTracks(Track trk1, Track trk2)
        {
            Vector3 dp = trk1.Position - trk2.Position;
            Vector3 dv = trk1.Velocity - trk2.Velocity;
            float dv2 = Vector3.Dot(dv, dv);

            // With no relative velocity the gap never changes, so now is as close as they get.
            ClosestApproachTime = dv2 > 0 ? -Vector3.Dot(dp, dv) / dv2 : 0;

            ClosestApproachPointTrk1 = trk1.Position + trk1.Velocity * ClosestApproachTime;
            ClosestApproachPointTrk2 = trk2.Position + trk2.Velocity * ClosestApproachTime;
            ClosestApproachDistance = Vector3.Distance(ClosestApproachPointTrk1, ClosestApproachPointTrk2);
        }
    }
}
