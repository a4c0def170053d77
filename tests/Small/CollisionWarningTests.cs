using System.Collections.Generic;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Handy.Collisions;
using SeltaVel.Core.Id;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Small
{
    /// <summary>
    /// Job 7: collision warnings between moving boxes.
    /// </summary>
    public class CollisionWarningTests : SmallWorld
    {
        private class Craft : IMovingAabb
        {
            public Craft(Vector3 position, Vector3 velocity, float halfSize = 2f)
            {
                CentreOfMass = position;
                Velocity = velocity;
                AABB = new AABB(-Vector3.one * halfSize, Vector3.one * halfSize);
            }

            public Vector3 CentreOfMass { get; }
            public Vector3 Velocity { get; }
            public Quaternion SafeRotation => Quaternion.identity;
            public IAABB AABB { get; }
            public ObjectId Team { get; } = new ObjectId(true);
            public IMovingAabb Friend;

            public bool IsIgnoringCollisionsWith(IMovingAabb thisOtherOne) => thisOtherOne == Friend;
        }

        private readonly CollisionWarningCollection _warnings = new CollisionWarningCollection();

        private List<CollisionWarning> Check(params IMovingAabb[] crafts)
        {
            new CollisionChecker(_warnings).CheckAll(new List<IMovingAabb>(crafts));
            return _warnings.Warnings;
        }

        private static void Warned(CollisionWarning w, IMovingAabb craft, IMovingAabb other, float altitude, float expiry, AvoidDirection direction)
        {
            Assert.Same(craft, w.Object);
            Assert.Same(other.Team, w.OtherTeam);
            Assert.Equal(altitude, w.TargetAltitude, 3);
            Assert.Equal(expiry, w.ExpiryGameTime, 3);
            Assert.Equal(direction, w.Direction);
        }

        [Fact]
        public void BoxesOnACollisionCourseAreWarnedAndParallelOnesAreNot()
        {
            FrameDriver.Frames(2, 0.5f);

            // Closing at 20 m/s from 100 m apart: closest at t = 5 s, at x = 50, 10 m apart in height.
            var high = new Craft(new Vector3(0, 10, 0), new Vector3(10, 0, 0));
            var low = new Craft(new Vector3(100, 0, 0), new Vector3(-10, 0, 0));
            // Side by side 200 m apart at the same velocity.
            var left = new Craft(new Vector3(0, 0, 1000), new Vector3(10, 0, 0));
            var right = new Craft(new Vector3(0, 0, 1200), new Vector3(10, 0, 0));

            List<CollisionWarning> warnings = Check(high, low, left, right);

            Assert.Equal(2, warnings.Count);
            // The higher one climbs 100 m above its closest point, the lower one dives 100 m below; both until 1 + 5 s.
            Warned(warnings[0], high, low, 110, 6, AvoidDirection.Up);
            Warned(warnings[1], low, high, -100, 6, AvoidDirection.Down);
        }

        [Fact]
        public void BigBoxesPassingMoreThan50mApartStillOverlapAndGetWarned()
        {
            // Closest at t = 5 s, 60 m apart vertically; 61 m boxes plus the 20 m margin overlap.
            var first = new Craft(new Vector3(0, 0, 0), new Vector3(10, 0, 0), 30);
            var second = new Craft(new Vector3(100, 60, 0), new Vector3(-10, 0, 0), 30);

            List<CollisionWarning> warnings = Check(first, second);

            Assert.Equal(2, warnings.Count);
            Warned(warnings[0], first, second, -100, 5, AvoidDirection.Down);
            Warned(warnings[1], second, first, 160, 5, AvoidDirection.Up);

            // Small boxes on the same tracks are 60 m apart at closest and far from overlapping.
            _warnings.Warnings.Clear();
            Assert.Empty(Check(new Craft(new Vector3(0, 0, 0), new Vector3(10, 0, 0)), new Craft(new Vector3(100, 60, 0), new Vector3(-10, 0, 0))));
        }

        [Fact]
        public void ApproachJustPastStillWarnsButOneLongPastOrFarAheadDoesNot()
        {
            // Passed each other 1 s ago at x = -10: the times and heights run the other way.
            var a = new Craft(new Vector3(0, 0, 0), new Vector3(10, 0, 0));
            var b = new Craft(new Vector3(-20, 0, 0), new Vector3(-10, 0, 0));
            List<CollisionWarning> warnings = Check(a, b);
            Assert.Equal(2, warnings.Count);
            Warned(warnings[0], a, b, 100, 1, AvoidDirection.Up);
            Warned(warnings[1], b, a, -100, 1, AvoidDirection.Down);
            _warnings.Warnings.Clear();

            // Closest 5 s ago, and 10 s ahead.
            Assert.Empty(Check(new Craft(Vector3.zero, new Vector3(10, 0, 0)), new Craft(new Vector3(-100, 0, 0), new Vector3(-10, 0, 0))));
            Assert.Empty(Check(new Craft(Vector3.zero, new Vector3(10, 0, 0)), new Craft(new Vector3(200, 0, 0), new Vector3(-10, 0, 0))));
        }

        [Fact]
        public void FriendsAreNotCheckedAndExpiredWarningsAreCulled()
        {
            var a = new Craft(new Vector3(0, 0, 0), new Vector3(10, 0, 0));
            var b = new Craft(new Vector3(100, 0, 0), new Vector3(-10, 0, 0));
            b.Friend = a;
            Assert.Empty(Check(a, b));

            b.Friend = null;
            Assert.Equal(2, Check(a, b).Count);

            // The warnings last until 5 s; at 5.5 s the next check drops them.
            FrameDriver.Frames(11, 0.5f);
            Assert.Empty(Check());
        }
    }
}
