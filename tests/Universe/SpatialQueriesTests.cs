/*
 * Tests the query objects UniMath provides for positions in a frame, universal transforms, global
 * positions and the main frame. They cover altitude, gravity and buoyancy directions, moving a
 * point to an altitude, and water height. Most cases use a sphere whose top touches the universal
 * origin, so heights along +z read directly as altitudes. Frame queries are shown to read the
 * frame's current coordinates on each call, and wave heights are traced from amplitude, frequency,
 * speed and time.
 */
using System;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.SeaSurface;
using SeltaVel.Core.Types;
using SeltaVel.Core.Units;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Universe
{
    public class SpatialQueriesTests : UniverseWorld
    {
        // A sphere of radius 1000 centred 1000 below the universal origin along -z; frames sit on +z.
        private readonly TestPlanet _sphere = new TestPlanet("Sphere", new Vector3d(0, 0, -1000), 1000, false);

        [Fact]
        public void FramePointsGetAltitudeGravityAndBuoyancyFromTheFramesPlanet()
        {
            PlanetList.AddPlanet(_sphere);
            var frame = new UniversalFrame(At(0, 0, 50));
            // The query object for a frame is reused: asking twice for the same frame returns the
            // same instance.
            IToDo<PosRot> fm = UniMath.Frame(frame);
            Assert.Same(fm, UniMath.Frame(frame));

            // The frame origin is 50 above the surface; 20 further out along the radius is 70.
            Assert.Equal(50, fm.GetAltitude(PosRot.zero), 3);
            // Frame axes need not match universal ones near a round planet, so the outward radial
            // direction is converted into frame coordinates first.
            Vector3 outward = frame.UniversalDirectionToFrameDirection(new Vector3(0, 0, 1));
            Assert.Equal(70, fm.GetAltitude(outward * 20), 3);
            Near(new Vector3d(0, 0, 70), fm.UniversalPosition(outward * 20), 1e-4);

            // Gravity is returned in frame coordinates and maps to universal -z, towards the
            // centre; buoyancy is its exact opposite.
            Vector3 down = fm.GravityDirection(PosRot.zero);
            Near(new Vector3(0, 0, -1), frame.FrameDirectionToUniversalDirection(down));
            Near(-down, fm.BuoyancyDirection(PosRot.zero));
            Acceleration g = fm.GravityAccelerationVector(PosRot.zero);
            // The magnitude comes from the test planet, and the vector's direction matches the
            // gravity direction.
            Assert.Equal(9.5, g.MetersPerSecondSquared, 4);
            Near(down, g.Direction);

            // Moved down to sea level along its own vertical, keeping its rotation.
            var turned = new PosRot(outward * 20, Quaternion.Euler(0, 40, 0));
            // From altitude 70 to 0 the point slides back along the radius to the sphere's top,
            // the universal origin, and its rotation is unchanged.
            PosRot atSea = fm.MovePointToAltitude(turned, 0);
            Assert.Equal(0, fm.GetAltitude(atSea), 3);
            Near(Vector3d.Zero, fm.UniversalPosition(atSea), 1e-3);
            Assert.Equal(turned.Rot, atSea.Rot);

            // The water plane is at sea level, 50 below the frame origin; no waves means the plane.
            Assert.Equal(-50, fm.WaterPlaneAltitudeInFrame(outward * 20), 3);
            Assert.Equal(-50, fm.GetWaterHeightAtFramePoint(new WaveSettings(), PosRot.zero, QueryType.Waveless), 3);
        }

        [Fact]
        public void FrameQueriesFollowTheFramesCurrentCoordsEvenWhenMovedInvisibly()
        {
            PlanetList.AddPlanet(_sphere);
            var frame = new UniversalFrame(At(0, 0, 50));
            IToDo<PosRot> fm = UniMath.Frame(frame);
            Assert.Equal(50, fm.GetAltitude(PosRot.zero), 3);

            // Both a normal move and an invisible one change what the query returns, because the
            // query reads the frame's coordinates on each call.
            frame.MoveFrame(At(0, 0, 60));
            Assert.Equal(60, fm.GetAltitude(PosRot.zero), 3);

            frame.InvisiblyMoveFrame(At(0, 0, 90));
            Assert.Equal(90, fm.GetAltitude(PosRot.zero), 3);
        }

        [Fact]
        public void WaterHeightIsTheWaveAboveTheFramesWaterPlane()
        {
            AddFlatWorld();
            // Shift is static, so it is zeroed here to keep a value set elsewhere from moving the
            // wave's phase.
            WaveSettings.Shift = Vector3.zero;
            var frame = new UniversalFrame(At(0, 12, 0));
            var waves = new WaveSettings { amplitude = 2, frequency = 0.05f, speed = 0.35f, Time = 0, direction = 0 };
            IToDo<PosRot> fm = UniMath.Frame(frame);

            // A quarter wavelength (5 of 20) along the waves is a crest, 2 above the plane at -12.
            Assert.Equal(-10, fm.GetWaterHeightAtFramePoint(waves, new Vector3(0, 0, 5), QueryType.Full), 4);
            Assert.Equal(-10, fm.GetWaterHeightAtFramePoint(waves, Vector3.zero, QueryType.MaxPossible), 4);
            // A second later the crest has moved on by 0.35 of a wavelength: 2 sin(2π(0.25 - 0.35)).
            waves.Time = 1;
            Assert.Equal(-12 + 2 * Math.Sin(2 * Math.PI * -0.1), fm.GetWaterHeightAtFramePoint(waves, new Vector3(0, 0, 5), QueryType.Full), 4);
            // Opposing waves stand still: -2 cos(2π 0.05 z) sin(2π 0.35 t), with a node at z = 5.
            waves.OpposingWaves = true;
            waves.Time = 0.25f;
            // At t = 0.25 the phase is 0.35 × 0.25 = 0.0875, and cos(0) = 1 at z = 0, while at z =
            // 5 cos(π/2) = 0 leaves the plane at -12.
            Assert.Equal(-12 - 2 * Math.Sin(2 * Math.PI * 0.0875), fm.GetWaterHeightAtFramePoint(waves, Vector3.zero, QueryType.Full), 4);
            Assert.Equal(-12, fm.GetWaterHeightAtFramePoint(waves, new Vector3(0, 0, 5), QueryType.Full), 4);
        }

        [Fact]
        public void UniversalTransformsAndGlobalPositionsAnswerTheSameQueries()
        {
            PlanetList.AddPlanet(_sphere);
            var t = At(0, 0, 50);
            Assert.Equal(50, UniMath.UniversalTransform.GetAltitude(t), 3);
            Near(new Vector3(0, 0, -1), UniMath.UniversalTransform.GravityDirection(t));
            Near(new Vector3(0, 0, 1), UniMath.UniversalTransform.BuoyancyDirection(t));
            Assert.Equal(9.5, UniMath.UniversalTransform.GravityAccelerationVector(t).MetersPerSecondSquared, 4);
            // Moving a bare universal transform to an altitude is not supported and throws.
            Assert.Throws<NotSupportedException>(() => UniMath.UniversalTransform.MovePointToAltitude(t, 0));

            var frame = new UniversalFrame(At(0, 0, 50));
            Vector3 outward = frame.UniversalDirectionToFrameDirection(new Vector3(0, 0, 1));
            // The global position sits 20 outward of a frame origin at altitude 50, so it is at
            // 70, and the water plane lies 50 below the origin.
            var gp = new PermanentGlobalPosition(frame, outward * 20, Quaternion.identity);
            Assert.Equal(70, UniMath.GlobalPosition.GetAltitude(gp), 3);
            Assert.Equal(-50, UniMath.GlobalPosition.WaterPlaneAltitudeInFrame(gp), 3);
            Near(new Vector3d(0, 0, 70), UniMath.GlobalPosition.UniversalPosition(gp), 1e-4);

            // Moving a global position to an altitude moves that same object.
            Assert.Same(gp, UniMath.GlobalPosition.MovePointToAltitude(gp, 10));
            Assert.Equal(10, UniMath.GlobalPosition.GetAltitude(gp), 3);
        }

        [Fact]
        public void TheMainFrameQueriesFollowTheMainFrameAndFlatWorldsPullStraightDown()
        {
            AddFlatWorld();
            PlanetList.MainFrame = new UniversalFrame(At(7, 30, 7));
            // The main frame's origin at height 30 plus the point's 5 gives 35, and gravity in the
            // flat world points straight down.
            Assert.Equal(35, UniMath.MainFrame.GetAltitude(new Vector3(0, 5, 0)), 4);
            Assert.Equal(Vector3.down, UniMath.MainFrame.GravityDirection(Vector3.zero));
            Assert.Equal(Vector3.down, UniMath.MainFrame.GravityAccelerationVector(Vector3.zero).Direction);

            PlanetList.MainFrame = new UniversalFrame(At(0, 80, 0));
            Assert.Equal(80, UniMath.MainFrame.GetAltitude(PosRot.zero), 4);
            // The frame sits at 80, so altitude 90 is frame y 10; x and z are kept.
            Assert.Equal(new Vector3(3, 10, 4), UniMath.MainFrame.MovePointToAltitude(new Vector3(3, -50, 4), 90).Pos);
        }
    }
}
