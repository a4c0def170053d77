/*
 * Checks the geometry and intersection helpers on hand-worked values. The cases cover axis-aligned
 * and rotated boxes, cuboid point lookup, local-to-global conversion, bounds that track points
 * added and removed, formation layouts, spawn offsets, ray hits on boxes, spheres and triangles,
 * and point-to-line distances. Each test builds its objects fresh and compares vectors within a
 * 1e-4 tolerance. Yaw90 is the rotation most cases use, and random spawn offsets are sampled 20
 * times against fixed ranges.
 */
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Geometry.Formations;
using SeltaVel.Core.Geometry.SpawnFormations;
using SeltaVel.Core.Intersections;
using SeltaVel.Core.Types;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Widgets
{
    public class GeometryTests : WidgetsWorld
    {
        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).magnitude < 1e-4f, $"expected {expected}, got {actual}");
        }

        /// <summary>A quarter turn to the right: (x, y, z) goes to (z, y, -x).</summary>
        private static readonly Quaternion Yaw90 = Quaternion.Euler(0f, 90f, 0f);

        [Fact]
        public void AabbCoversWholeCellsFollowsATurnAndCopiesWithoutGrowing()
        {
            // Corners 0 and 2 cover whole cells, so the box runs from -0.5 to 2.5 on each axis and
            // its size is 3.
            var box = new AABB(Vector3.zero, new Vector3(2, 2, 2));
            Near(new Vector3(3, 3, 3), box.size);
            // x 2.6 lies 0.1 past the 2.5 face: outside with no margin, inside with 0.2.
            Assert.False(box.Contains(new Vector3(2.6f, 1, 1), 0f));
            Assert.True(box.Contains(new Vector3(2.6f, 1, 1), 0.2f));

            // The copy keeps size 3 and moves by 1 on x, from -0.5..2.5 to 0.5..3.5.
            IAABB moved = box.Duplicate(new Vector3(1, 0, 0));
            Near(new Vector3(0.5f, -0.5f, -0.5f), moved.m);
            Near(new Vector3(3.5f, 2.5f, 2.5f), moved.M);

            // The original corners -0.5..2.5 are turned by Yaw90, which maps (x, y, z) to (z, y,
            // -x). So x comes from z, z from -x (-2.5..0.5), and the box then moves 10 on x to
            // 9.5..12.5.
            box.UpdateTransform(new Vector3(10, 0, 0), Yaw90);
            Near(new Vector3(9.5f, -0.5f, -2.5f), box.m);
            Near(new Vector3(12.5f, 2.5f, 0.5f), box.M);
            // The point lies on the box in x and y and 3 beyond its z face at 0.5.
            Assert.Equal(3f, box.ShortestDistanceFromPoint(new Vector3(9.5f, -0.5f, 3.5f)), 4);
            // A box from 12 to 13 covers x 11.5..13.5 and overlaps 9.5..12.5; one from 20 to 21
            // does not.
            Assert.True(box.Intersection(new AABB(new Vector3(12, 0, 0), new Vector3(13, 0, 0))));
            Assert.False(box.Intersection(new AABB(new Vector3(20, 0, 0), new Vector3(21, 0, 0))));

            // Built from points, the maximum corner is the largest coordinate plus 0.5, matching
            // the whole-cell rule.
            AABB fromPoints = AABB.BuildFromVector3List(new[] { Vector3.zero, new Vector3(4, 2, 1) });
            Near(new Vector3(4.5f, 2.5f, 1.5f), fromPoints.M);
        }

        [Fact]
        public void BoxCornersAndCuboidPointsFollowPositionAndRotation()
        {
            var box = new BoundingBox(new Vector3(0, 0, 10), Yaw90, new Vector3(-1, -1, -2), new Vector3(1, 1, 2));
            // Local front centre (0, 0, 2) turned by Yaw90 is (2, 0, 0), plus the position. Back
            // bottom left (-1, -1, -2) becomes (-2, -1, 1), then (-2, -1, 11).
            Near(new Vector3(2, 0, 10), box.GlobalFrontCentreCentre(0));
            Near(new Vector3(-2, -1, 11), box.GlobalBackBottomLeft);

            // Turned, the box spans 4 along x; a neighbour 3.5 away touches only with margin 0.5.
            var neighbour = new BoundingBox(new Vector3(3.5f, 0, 10), Quaternion.identity, -Vector3.one, Vector3.one);
            Assert.False(box.Intersection(neighbour));
            Assert.True(box.Intersection(neighbour, 0.5f));
            // The box 10 above is apart in height; passing true as the third argument makes the
            // check report an overlap regardless.
            var above = new BoundingBox(new Vector3(0, 10, 10), Quaternion.identity, -Vector3.one, Vector3.one);
            Assert.False(box.Intersection(above));
            Assert.True(box.Intersection(above, 0, true));

            var finder = new CuboidPointFinder(new Vector3(5, 0, 0), Quaternion.identity, new Vector3i(0, 0, 0), new Vector3i(5, 4, 2));
            // Less the position's x 5, these points sit at (2, 2, 2) for front centre and (2, 4,
            // 1) for centre up, for cells 0..5, 0..4, 0..2.
            Near(new Vector3(7, 2, 2), finder.GetFrontCentreCentre());
            Near(new Vector3(7, 4, 1), finder.GetCentreUpCentre());
            var turned = new CuboidPointFinder(new Vector3(5, 0, 0), Yaw90, new Vector3i(0, 0, 0), new Vector3i(5, 4, 2));
            // Back bottom right is local (5, 0, 0); Yaw90 sends it to (0, 0, -5), and the position
            // then adds 5 on x.
            Near(new Vector3(5, 0, -5), turned.GetBackBottomRight());

            var globaliser = new PositionGlobaliser(new Vector3(0, 10, 0), Yaw90);
            // (1, 2, 3) turned by Yaw90 is (3, 2, -1), raised by the 10 of the position; the
            // altitude is that y, 12.
            Near(new Vector3(3, 12, -1), globaliser.GetGlobalPosition(new Vector3(1, 2, 3)));
            Assert.Equal(12f, globaliser.GetAltitude(1, 2, 3), 4);
        }

        [Fact]
        public void DynamicBoundsGrowAndShrinkWithThePointsHeld()
        {
            var bounds = new DynamicBounds3D();
            bounds.Add(0, 0, 0);
            bounds.Add(new Vector3i(5, -2, 3));
            bounds.Add(2, 1, 1);
            Assert.Equal(new Vector3i(0, -2, 0), bounds.Min);
            // Size counts cells inclusively: max (5, 1, 3) minus min (0, -2, 0), plus 1, is (6, 4,
            // 4).
            Assert.Equal(new Vector3i(6, 4, 4), bounds.Size);

            // Removing the extreme point shrinks the bounds to the remaining points: min 0, max
            // (2, 1, 1), size (3, 2, 2).
            bounds.Remove(new Vector3i(5, -2, 3));
            Assert.Equal(new Vector3i(2, 1, 1), bounds.Max);
            Assert.Equal(new Vector3i(3, 2, 2), bounds.Size);

            var line = new DynamicBounds1D();
            line.Add(3);
            line.Add(3);
            // The 1D bounds count each added value, so 3 added twice is still held after one
            // removal.
            line.Remove(3);
            Expect("Attempted to remove at 9");
            // Removing 9, never added, goes with the message Expect names and leaves the length at
            // 1.
            line.Remove(9);
            Assert.Equal(1, line.Length);
            line.Remove(3);
            Assert.Equal(0, line.Length);
        }

        [Fact]
        public void FormationsLayOutTheirMembersAndAlignToTheWorld()
        {
            Formation row = Formations.GetFormation(enumFormation.Row, 3, 50, 0, 0);
            // Three members 50 apart are centred on the origin: -50, 0, 50 on x.
            Near(new Vector3(-50, 0, 0), row.GetPosition(0));
            Near(new Vector3(50, 0, 0), row.GetPosition(2));

            Formation circle = Formations.Circle(4, 100);
            Near(new Vector3(100, 0, 0), circle.GetPosition(1));
            // Align turns and moves only the aligned positions: member 0 at (0, 0, 100) turned by
            // Yaw90 is (100, 0, 0), plus 10 on x. GetPosition still returns the unturned layout.
            circle.Align(new Vector3(10, 0, 0), Yaw90);
            Near(new Vector3(110, 0, 0), circle.GetAlignedPosition(0));
            Near(new Vector3(0, 0, 100), circle.GetPosition(0));

            Formation column = Formations.GetFormation(enumFormation.VerticalColumn, 2, 30, 0, 0);
            Near(new Vector3(0, 30, 0), column.GetPosition(1));

            SpawnDelegateReturn centred = SpawnOffsetDelegates.GetDelegate(SpawnDelgate.CentredWithAltitude, 200, 0, 0)();
            Near(new Vector3(0, 200, 0), centred.Position);
            for (var i = 0; i < 20; i++)
            {
                // Random offsets are sampled 20 times, and each draw must land in the fixed
                // ranges.
                Vector3 air = SpawnOffsetDelegates.GetDelegate(SpawnDelgate.GenericAirWithAltitudeOffset, 100, 0, 0)().Position;
                Assert.InRange(air.y, 75f, 150f);
                Assert.InRange(air.z, -150f, 150f);
                Vector3 sea = SpawnOffsetDelegates.GetDelegate(SpawnDelgate.GenericSea, 100, 0, 0)().Position;
                Assert.Equal(0f, sea.y);
                Assert.InRange(sea.x, -150f, 150f);
            }
        }

        [Fact]
        public void RayMeetsBoxAtItsNearFaceEvenWhenTheBoxIsTurned()
        {
            var ray = new RayCuboidIntersection();
            Vector3 m = -Vector3.one, M = Vector3.one;
            // The box spans ±1 around z 10, so a forward ray from the origin meets its near face
            // at z 9, with range 9 and the local normal facing back along -z.
            Assert.True(ray.CheckIntersection(m, M, new Vector3(0, 0, 10), Quaternion.identity, Vector3.zero, Vector3.forward, 20));
            Assert.Equal(9f, ray.Range, 4);
            Near(new Vector3(0, 0, -1), ray.LocalNormal);
            Assert.False(ray.CheckIntersection(m, M, new Vector3(0, 0, 10), Quaternion.identity, Vector3.zero, Vector3.up, 20));
            // A range of 5 stops short of the face at 9.
            Assert.False(ray.CheckIntersection(m, M, new Vector3(0, 0, 10), Quaternion.identity, Vector3.zero, Vector3.forward, 5));

            // The turned cube spans x -1..1, so a leftward ray from x 10 hits x 1 after 9. The hit
            // (1, 0, 10), less the position and turned back by the inverse of Yaw90, gives the
            // local (0, 0, 1) checked.
            Assert.True(ray.CheckIntersection(m, M, new Vector3(0, 0, 10), Yaw90, new Vector3(10, 0, 10), Vector3.left, 20));
            Assert.Equal(9f, ray.Range, 4);
            Near(new Vector3(0, 0, 1), ray.Point);

            // A ray starting inside reports range 0 by default; with the last argument false, the
            // same ray gives no hit.
            Assert.True(ray.CheckIntersection(m, M, new Vector3(0, 0, 10), Quaternion.identity, new Vector3(0, 0, 10), Vector3.forward, 20));
            Assert.Equal(0f, ray.Range);
            Assert.False(ray.CheckIntersection(m, M, new Vector3(0, 0, 10), Quaternion.identity, new Vector3(0, 0, 10), Vector3.forward, 20, false));
        }

        [Fact]
        public void RayMeetsSphereOnEntryOrOnExitFromInside()
        {
            var ray = new RaySphereIntersection();
            var centre = new Vector3(0, 0, 10);
            // Entering the radius-2 sphere at z 8 gives range 8 and normal -z; the exit point is z
            // 12.
            Assert.True(ray.CheckIntersection(centre, 2, Vector3.zero, Vector3.forward, 20));
            Assert.Equal(8f, ray.Range, 4);
            Near(new Vector3(0, 0, -1), ray.Normal);
            Near(new Vector3(0, 0, 12), ray.OutPoint);

            // A ray at x 2 only grazes the sphere and counts as a miss.
            Assert.False(ray.CheckIntersection(centre, 2, new Vector3(2, 0, 0), Vector3.forward, 20));

            // From the centre the hit is the exit at z 12, range 2; with the last argument false
            // there is none.
            Assert.True(ray.CheckIntersection(centre, 2, centre, Vector3.forward, 20));
            Near(new Vector3(0, 0, 12), ray.Point);
            Assert.Equal(2f, ray.Range, 4);
            Assert.False(ray.CheckIntersection(centre, 2, centre, Vector3.forward, 20, false));
        }

        [Fact]
        public void RayMeetsTriangleOnlyInsideAndAhead()
        {
            Vector3 a = new Vector3(0, 0, 5), b = new Vector3(1, 0, 5), c = new Vector3(0, 1, 5);
            // (0.2, 0.2) is inside the triangle x + y <= 1 at z 5. (0.8, 0.8) sums to 1.6 and
            // misses, a backward ray points away from it, and a ray along +x runs parallel to its
            // plane.
            Assert.True(TriangleIntersections.Intersection(a, b, c, new Vector3(0.2f, 0.2f, 0), Vector3.forward, out float range));
            Assert.Equal(5f, range, 4);
            Assert.False(TriangleIntersections.Intersection(a, b, c, new Vector3(0.8f, 0.8f, 0), Vector3.forward, out _));
            Assert.False(TriangleIntersections.Intersection(a, b, c, new Vector3(0.2f, 0.2f, 0), Vector3.back, out _));
            Assert.False(TriangleIntersections.Intersection(a, b, c, new Vector3(0.2f, 0.2f, 0), Vector3.right, out _));
        }

        [Fact]
        public void PointToLineDistancesClampToTheSegmentWhereTheyShould()
        {
            Vector3 start = Vector3.zero, end = new Vector3(10, 0, 0);
            // The distance clamps to the end (10, 0, 0), giving sqrt(5² + 3²) = sqrt(34);
            // ClosestPointOnLine does not clamp and returns (15, 0, 0).
            Assert.Equal(Mathf.Sqrt(34f), PointLineIntersections.DistancePointLine(new Vector3(15, 3, 0), start, end), 4);
            Near(new Vector3(5, 0, 0), PointLineIntersections.ProjectPointLine(new Vector3(5, 3, 0), start, end));
            Near(new Vector3(15, 0, 0), PointLineIntersections.ClosestPointOnLine(start, end, new Vector3(15, 3, 0)));

            // A point before the start gives false and distance -1, while one past the end still
            // counts, as the last test shows.
            Assert.False(PointLineIntersections.DistanceFromLineSegmentWeAreOn(new Vector3d(0, 0, 0), new Vector3d(4, 0, 0), new Vector3d(-1, 1, 0),
                out double distance, out _, out _, out _));
            Assert.Equal(-1.0, distance);
        }

        [Fact]
        public void SideCentresSitAtMidHeight_FormationsAreCentredAndNamed_AirSpawnsVaryInZ_AndSegmentsEndAtB()
        {
            var box = new BoundingBox(Vector3.zero, Quaternion.identity, new Vector3(-1, 0, -2), new Vector3(1, 4, 2));
            // Back centre left sits at half of the 0..4 height, y 2.
            Near(new Vector3(-1, 2, -2), box.LocalBackCentreLeft);

            Assert.Equal(enumFormation.DefensiveCircle, Formations.GetFormation(enumFormation.DefensiveCircle, 4, 100, 0, 0).eFormation);
            Formation row = Formations.GetFormation(enumFormation.Row, 4, 10, 0, 0);
            // Four members 10 apart are centred: -15, -5, 5, 15.
            Near(new Vector3(-15, 0, 0), row.GetPosition(0));
            Near(new Vector3(15, 0, 0), row.GetPosition(3));

            bool fractional = false;
            for (var i = 0; i < 20; i++)
                fractional |= SpawnOffsetDelegates.GetDelegate(SpawnDelgate.GenericAirWithAltitudeOffset, 100, 0, 0)().Position.z % 1f != 0f;
            Assert.True(fractional);

            Assert.True(PointLineIntersections.DistanceFromLineSegmentWeAreOn(new Vector3d(0, 0, 0), new Vector3d(4, 0, 0), new Vector3d(6, 2, 0),
                out double distance, out Vector3d closest, out _, out _));
            // (6, 2, 0) lies past the end at (4, 0, 0), so the distance is sqrt(2² + 2²) = sqrt(8)
            // and the closest point has x 4.
            Assert.Equal(System.Math.Sqrt(8), distance, 9);
            Assert.Equal(4.0, closest.x, 9);
        }
    }
}
