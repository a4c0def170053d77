using System;
using System.Collections.Generic;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Universe
{
    public class FramesTests : UniverseWorld
    {
        [Fact]
        public void AFrameMovedByAKnownOffsetShiftsItsPointsUniversalPositionsByExactlyThatOffset()
        {
            AddFlatWorld();
            var frame = new UniversalFrame(At(1000, 20, -500));
            var point = new Vector3(3, 4, 5);
            Near(new Vector3d(1003, 24, -495), frame.FramePositionToUniversalPosition(point));

            var seen = new List<(UniversalTransform, UniversalTransform)>();
            frame.Changed += (o, n) => seen.Add((o, n));

            Assert.True(frame.MoveFrame(At(1010, 20, -507)));

            Assert.Equal(new Vector3d(1013, 24, -502), frame.FramePositionToUniversalPosition(point));
            Assert.Equal(new Vector3d(1003, 24, -495), frame.FramePositionToUniversalPosition(new Vector3(-7, 4, 12)));
            Assert.Equal(new Vector3(-7, 4, 12), frame.UniversalPositionToFramePosition(new Vector3d(1003, 24, -495)));
            // The old origin, seen from the new frame.
            Assert.Equal(new Vector3(-10, 0, 7), frame.LastShift);
            Assert.Equal(new[] { (At(1000, 20, -500), At(1010, 20, -507)) }, seen);

            // ApplyShift carries a frame point across the same move so it stays put in the universe.
            Vector3 p = point;
            Quaternion r = Quaternion.Euler(0, 30, 0);
            frame.ApplyShift(At(1000, 20, -500), At(1010, 20, -507), ref p, ref r);
            Assert.Equal(new Vector3(-7, 4, 12), p);
            Assert.True(Quaternion.Angle(Quaternion.Euler(0, 30, 0), r) < 0.01f);

            // Moving to where it already is does nothing.
            Assert.False(frame.MoveFrame(At(1010, 20, -507)));
            Assert.Single(seen);

            // Moved next to a round planet, the frame takes that planet's orientation and points stay put.
            PlanetList.AddPlanet(new TestPlanet("Round", new Vector3d(5000, 0, 0), 1000, false));
            var pose = new PermanentGlobalPosition(frame, new Vector3d(1003, 24, -495), Quaternion.identity);
            frame.MoveFrame(At(5000, 0, 1100));
            Near(new Vector3d(1003, 24, -495), frame.FramePositionToUniversalPosition(pose.Position), 1e-2);
        }

        [Fact]
        public void AFrameShiftReportsNewThenOldCoordsAndAFreshPositionIsNotShiftedAgain()
        {
            AddFlatWorld();
            var frame = new UniversalFrame(At(0, 0, 0));
            var position = new FleetingGlobalPosition(frame, new Vector3(1, 2, 3));
            var seen = new List<(UniversalTransform, UniversalTransform, Vector3d)>();
            GameEvents.FrameShift record = (f, newCoord, oldCoord, difference) => seen.Add((newCoord, oldCoord, difference));
            GameEvents.FrameShifted += record;
            try
            {
                frame.MoveFrame(At(10, 0, 0));
            }
            finally
            {
                GameEvents.FrameShifted -= record;
            }
            Assert.Equal(new[] { (At(10, 0, 0), At(0, 0, 0), new Vector3d(-10, 0, 0)) }, seen);

            // Set after the move, the position is already in the moved frame.
            position.Position = new Vector3(1, 0, 0);
            Assert.Equal(new Vector3(1, 0, 0), position.Position);

            // Nor is a rotation set after a move that turns the frame.
            PlanetList.AddPlanet(new TestPlanet("Round", new Vector3d(5000, 0, 0), 1000, false));
            frame.MoveFrame(At(5000, 0, 1100));
            position.Rotation = Quaternion.identity;
            Assert.True(Quaternion.Angle(Quaternion.identity, position.Rotation) < 0.01f);
        }

        [Fact]
        public void AzimuthElevationAndHeightAboveSeaLevelAreMeasuredFromThePlanetCentre()
        {
            var planet = new TestPlanet("Sphere", new Vector3d(100, 200, 300), 1000, false);
            PlanetList.AddPlanet(planet);

            // 1200 from the centre along +x: azimuth 90, level, 200 above the surface.
            var east = new UniversalTransform(planet.PlanetCentre + new Vector3d(1200, 0, 0), Quaternion.identity);
            AzEl azEl = east.CalculateAzEl();
            Assert.Equal(90, azEl.Az, 3);
            Assert.Equal(0, azEl.El, 3);
            Assert.Equal(200, azEl.Altitude, 3);
            Assert.Equal(200, east.CalculateHeightAboveSeaLevel(), 3);
            Assert.Equal(-200, east.CalculateFrameYPositionOfWaterLevel(), 3);

            // Up and forward at 45 degrees: elevation is the look rotation's pitch, -45.
            var raised = new UniversalTransform(planet.PlanetCentre + new Vector3d(0, 1000, 1000), Quaternion.identity);
            Assert.Equal(-45, raised.CalculateAzEl().El, 3);
            Assert.Equal(0, raised.CalculateAzEl().Az, 3);
            Assert.Equal(1000 * Math.Sqrt(2) - 1000, raised.CalculateHeightAboveSeaLevel(), 2);

            // Placed on the surface from an az/el: (cos30, sin30, 0) from the centre, up pointing out.
            var placed = new UniversalTransform(new AzEl(90, -30), planet);
            Near(planet.PlanetCentre + new Vector3d(1000 * Math.Cos(Math.PI / 6), 500, 0), placed.UniversalPosition, 1e-3);
            // Up points out from the centre, to within the 0.05 degrees by which the forward
            // (a chord to a point 0.1 degrees away) leans off the tangent.
            Assert.True(Vector3.Angle(new Vector3(Mathf.Cos(Mathf.PI / 6), 0.5f, 0), placed.UniversalRotation * Vector3.up) < 0.06f);
            AzEl back = placed.CalculateAzEl();
            Assert.Equal(90, back.Az, 2);
            Assert.Equal(-30, back.El, 2);
            Assert.Equal(0, back.Altitude, 2);
        }

        [Fact]
        public void AFlatWorldMeasuresHeightFromItsCentreAndRefusesAzEl()
        {
            var flat = new TestPlanet("Flat", new Vector3d(0, -5, 0), 1000, true);
            var t = At(400, 30, -9000);
            Assert.Equal(35, t.CalculateHeightAboveSeaLevel(flat));
            Assert.Throws<ArithmeticException>(() => new UniversalTransform(new AzEl(10, 10), flat));
        }

        [Fact]
        public void ThePlanetListHoldsEachPlanetOnceAndPicksTheNearestSurface()
        {
            var big = new TestPlanet("Big", Vector3d.Zero, 1000, false);
            var small = new TestPlanet("Small", new Vector3d(1500, 0, 0), 10, false);
            // A second add is refused with a warning, which the library's test logger expects here.
            AdvLogger.TestingModule.ThisErrorIsExpected("already there", 1);
            PlanetList.AddPlanet(big);
            PlanetList.AddPlanet(big);
            PlanetList.AddPlanet(small);
            AdvLogger.TearDown();
            Assert.Equal(new IPlanetConstants[] { big, small }, PlanetList.Planets);

            // 200 above Big's surface but 290 from Small's, though Small's centre is nearer.
            Assert.Same(big, PlanetList.ClosestPlanet(new Vector3d(1200, 0, 0)));
            Assert.Same(big, At(1200, 0, 0).ClosestPlanet);
            // Inside Small counts as a negative distance.
            Assert.Same(small, PlanetList.ClosestPlanet(new Vector3d(1495, 0, 0)));

            PlanetList.RemovePlanet(big);
            Assert.Same(small, PlanetList.ClosestPlanet(new Vector3d(1200, 0, 0)));
            PlanetList.WipePlanets();
            Assert.Null(PlanetList.ClosestPlanet(new Vector3d(1200, 0, 0)));
        }
    }
}
