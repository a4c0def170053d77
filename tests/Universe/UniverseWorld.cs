using SeltaVel.Core.Constants;
using SeltaVel.Core.Types;
using SeltaVel.Core.Units;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.Tests.Universe
{
    /// <summary>
    /// A planet as the game hands one in. Its gravity falls by 1 m/s² per 100 m of altitude from
    /// 10 m/s² at sea level, so the altitude a query passes on can be read back.
    /// </summary>
    public class TestPlanet : IPlanetConstants
    {
        public string PlanetName { get; }
        public Vector3d PlanetCentre { get; }
        public float PlanetRadius { get; }
        public bool FlatWorld { get; }

        public TestPlanet(string name, Vector3d centre, float radius, bool flat)
        {
            PlanetName = name;
            PlanetCentre = centre;
            PlanetRadius = radius;
            FlatWorld = flat;
        }

        public Acceleration GetGravityForAltitude(float alt)
        {
            return new Acceleration(10 - alt / 100.0, AccelerationUnit.MetersPerSecondSquared);
        }
    }

    /// <summary>
    /// A fresh universe for one test: no planets, a main frame at the origin, this thread as the
    /// main thread, the library under test with a fresh log, a fake game timer at time 0 and an
    /// empty scene. Dir is a new temporary folder deleted afterwards.
    /// </summary>
    public abstract class UniverseWorld : TestWorld
    {
        protected UniverseWorld()
        {
            MakeThisTheMainThread();
            FrameDriver.Reset();
            Get.IsUnitTesting = true;
            FreshLog();
            UseFakeTimer();
            PlanetList.WipePlanets();
            PlanetList.MainFrame = new UniversalFrame(new UniversalTransform(Vector3d.Zero, Quaternion.identity));
            MakeTempDir("universe");
        }

        public override void Dispose()
        {
            PlanetList.WipePlanets();
            FrameDriver.Reset();
            DeleteTempDir();
        }

        /// <summary>
        /// A flat world whose sea level is y = 0, registered with PlanetList.
        /// </summary>
        protected static TestPlanet AddFlatWorld()
        {
            var planet = new TestPlanet("Flat", Vector3d.Zero, 0, true);
            PlanetList.AddPlanet(planet);
            return planet;
        }

        protected static UniversalTransform At(double x, double y, double z)
        {
            return new UniversalTransform(new Vector3d(x, y, z), Quaternion.identity);
        }

        protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-4f)
        {
            Xunit.Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected.ToString("F5") + ", got " + actual.ToString("F5"));
        }

        protected static void Near(Vector3d expected, Vector3d actual, double tolerance = 1e-6)
        {
            Xunit.Assert.True((expected - actual).magnitude <= tolerance, $"expected ({expected.x}, {expected.y}, {expected.z}), got ({actual.x}, {actual.y}, {actual.z})");
        }
    }
}
