/*
 * Holds a process-wide list of registered planets and the main universal frame. Add and remove log
 * a warning rather than failing when the planet is already present or absent. ClosestPlanet picks
 * the planet whose surface is nearest a universal position. A test teardown hook, registered once
 * by the static constructor, clears the list and resets MainFrame to the origin with identity
 * rotation.
 */
using System.Collections.Generic;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;

namespace SeltaVel.Core.UniverseRepresentation
{
    /// <summary>
    /// Pairs a radius with a flat-world flag. The flag is fixed at construction, while Radius stays
    /// writable.
    /// </summary>
    public class PlanetRadiusData
    {
        public readonly bool FlatWorld;
        public float Radius;

        public PlanetRadiusData(float radius, bool flatworld)
        {
            Radius = radius;
            FlatWorld = flatworld;
        }
    }

    public static class PlanetList
    {
        public static List<IPlanetConstants> Planets;
        static PlanetList()
        {
            Planets = new List<IPlanetConstants>();
            // Runs TearDown in the SecondLast phase of static resets.
            TestTearDown.RegisterForStaticReset(TeardownPhase.SecondLast, TearDown);
        }

        static void TearDown()
        {
            Planets.Clear();
            MainFrame = new UniversalFrame(new UniversalTransform(new Vector3d(0,0,0), UnityEngine.Quaternion.identity));
        }

        public static UniversalFrame MainFrame { get; set; } = new UniversalFrame(new UniversalTransform(new Vector3d(0, 0, 0), UnityEngine.Quaternion.identity));

        /// <summary>
        /// Unlike TearDown, this leaves MainFrame as it is.
        /// </summary>
        public static void WipePlanets()
        {
            Planets.Clear();
        }

        public static void AddPlanet(IPlanetConstants planet)
        {
            // Duplicates are found with List.Contains, so the planet type's equality decides what
            // counts as already registered.
            if (Planets.Contains(planet))
            {
                AdvLogger.Log(LogPriority.Warning, "Trying to add planet " + planet.PlanetName + " to the planet list but it is already there",LogOptions._AlertDevInGame);
            }
            else
            {
                AdvLogger.LogEvent(planet.PlanetName + " registered as a planet", LogOptions.None);
                Planets.Add(planet);
            }
        }

        public static void RemovePlanet(IPlanetConstants planet)
        {
            if (Planets.Contains(planet))
            {
                AdvLogger.LogInfo(planet.PlanetName + " unregistered and removed as a planet", LogOptions.None);
                Planets.Remove(planet);
            }
            else
            {
                AdvLogger.Log(LogPriority.Warning, "Trying to remove planet " + planet.PlanetName + " from the planet list but it is not here", LogOptions._AlertDevInGame);
            }
        }

        public static IPlanetConstants ClosestPlanet(Vector3d universalPosition)
        {
            double distance;
            double closestDistance = double.PositiveInfinity;
            IPlanetConstants result = null;
            foreach (IPlanetConstants planet in Planets)
            {

                // Measures distance to the surface, not the centre. A point 1000 from a centre
                // with radius 600 scores 400, which beats 500 from a centre with radius 50 (450).
                // Points inside a planet score negative. An empty list returns null.
                distance = (universalPosition - planet.PlanetCentre).magnitude - planet.PlanetRadius;
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    result = planet;
                }
            }
            return result;
        }
    }

}
