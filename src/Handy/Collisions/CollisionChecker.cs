/*
 * Predicts near misses between pairs of moving boxes and turns each into two opposite vertical
 * avoidance warnings. CheckAll culls the shared warning collection first. It then walks each
 * unordered pair once and skips pairs where either side ignores the other. CheckCollisionFor
 * projects both centres of mass along straight velocity tracks. It keeps pairs whose closest
 * approach time lies from -2 to 6 and that either come within 50 or have boxes that overlap at
 * that moment, then sends one object up and the other down.
 */
namespace SeltaVel.Core.Handy.Collisions
{
    using System.Collections.Generic;
    using SeltaVel.Core.Geometry;
    using SeltaVel.Core.Maths;
    using UnityEngine;

    public class CollisionChecker
    {
        /// <summary>
        /// Shared sink for every warning raised here; CheckAll also culls it at the start of each
        /// pass.
        /// </summary>
        public CollisionWarningCollection WarningManager;

        public CollisionChecker(CollisionWarningCollection warningManager)
        {
            WarningManager = warningManager;
        }

        public void CheckAll(List<IMovingAabb> objects)
        {
            var a = 0;
            var b = 0;
            
            // Runs before any pair is tested, so the cull in a pass only sees warnings from
            // earlier passes.
            WarningManager.CullOldWarnings();
            
            // b starts at a+1, so each unordered pair is checked exactly once and no object is
            // checked against itself; 4 objects give 6 checks.
            for (a = 0; a < objects.Count; ++a)
            {
                for (b = (a+1); b < objects.Count; ++b)
                {
                    // we don't want to check objects which are definitely friends
                    if (objects[a].IsIgnoringCollisionsWith(objects[b]) || objects[b].IsIgnoringCollisionsWith(objects[a]))
                    {
                        // Either side's ignore test is enough to skip the pair, so the relation
                        // does not need to be symmetric.
                        continue;
                    }

                    CheckCollisionFor(objects[a], objects[b]);
                }
            }
        }

        private void CheckCollisionFor(IMovingAabb c1, IMovingAabb c2)
        {
            // advanced physics
            var line = new PointsBetweenLines();
            // After this call the helper exposes the closest approach time, the distance at that
            // time and one point on each track, and all of them are used below.
            line.ClosestApproachDistanceOfTwoTracks(new Track(c1.CentreOfMass,c1.Velocity), new Track(c2.CentreOfMass,c2.Velocity));

            var closetApproachTime = line.ClosestApproachTime;
            
            // if the time is negative it has occurred in the recent past
            if (closetApproachTime > 6 || closetApproachTime < -2)
            {
                // Pairs whose closest approach is more than 6 ahead or more than 2 behind are
                // dropped before any distance or box test.
                return;
            }

            var potential = false;
            
            // A distance under 50 counts as a threat on its own; the box test below only runs for
            // pairs that pass farther apart.
            if (line.ClosestApproachDistance < 50)
            {
                potential = true;
            }
            else
            {
                // are the bounding boxes overlapping now?
                var aabb1 = new AABB(c1.AABB.m, c1.AABB.M);
                var aabb2 = new AABB(c2.AABB.m, c2.AABB.M);
                // Each box is placed at its track's closest-approach point with the object's
                // SafeRotation, so the overlap is tested at that predicted moment rather than at
                // current positions.
                aabb1.UpdateTransform(line.ClosestApproachPointTrk1, c1.SafeRotation);
                aabb2.UpdateTransform(line.ClosestApproachPointTrk2, c2.SafeRotation);
                if (aabb1.Intersection(aabb2, 20f))
                {
                    potential = true;
                }
            }

            if (!potential)
            {
                return;
            }

            // working out in which direction does a craft need to go to _in emergency_ prevent a collision

            // see if both are either a head on collision or the opposite
            float timer = closetApproachTime > 0 ? 1 : -1;

            // facing is 1 only when the first track's point is strictly higher; equal heights give
            // -1.
            float facing = line.ClosestApproachPointTrk1.y > line.ClosestApproachPointTrk2.y ? 1 : -1;

            // A positive product means either a future approach with c1 above or a past approach
            // with c1 below. For example, t=3, y1=10 and y2=5 give 1*1, so c1 gets Up with target
            // 110 and c2 gets Down with target -95, both expiring at Time.time+3.
            if (timer*facing > 0f)
            {
                // head on collision OR in line
                WarningManager.AddWarning(new CollisionWarning(c1, c2.Team, line.ClosestApproachPointTrk1.y + 100.0f, Time.time + Mathf.Abs(closetApproachTime), AvoidDirection.Up));
                // Expiry uses the absolute time, so a past approach at t=-2 still expires 2 after
                // now.
                WarningManager.AddWarning(new CollisionWarning(c2, c1.Team, line.ClosestApproachPointTrk2.y - 100.0f, Time.time + Mathf.Abs(closetApproachTime), AvoidDirection.Down));
            }
            else
            {
                // direction reversed
                WarningManager.AddWarning(new CollisionWarning(c1, c2.Team, line.ClosestApproachPointTrk1.y - 100.0f, Time.time + Mathf.Abs(closetApproachTime), AvoidDirection.Down));
                // In both branches c2 gets the opposite direction to c1, so the pair is always
                // split vertically, and each warning carries the other object's team.
                WarningManager.AddWarning(new CollisionWarning(c2, c1.Team, line.ClosestApproachPointTrk2.y + 100.0f, Time.time + Mathf.Abs(closetApproachTime), AvoidDirection.Up));
            }
        }
    }
}
