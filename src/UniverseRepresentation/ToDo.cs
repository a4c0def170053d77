using System.Collections.Concurrent;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
    /// <summary>
    /// Position with rotation. Building one from only a position gives identity rotation, and
    /// building one from only a rotation gives zero position.
    /// </summary>
    public struct PosRot
    {
        public Vector3 Pos;
        public Quaternion Rot;

        public PosRot(Vector3 pos, Quaternion rot)
        {
            Pos = pos;
            Rot = rot;
        }

        public PosRot(Vector3 pos)
        {
            Pos = pos;
            Rot = Quaternion.identity;
        }

        public PosRot(Quaternion rot)
        {
            Rot = rot;
            Pos = Vector3.zero;
        }

        /// <summary>
        /// The frame origin with no rotation.
        /// </summary>
        public static PosRot zero => new PosRot(Vector3.zero, Quaternion.identity);

        /// <summary>
        /// Converting to Vector3 or Quaternion drops the other half of the pair.
        /// </summary>
        public static implicit operator Vector3(PosRot pr)
        {
            return pr.Pos;
        }

        public static implicit operator Quaternion(PosRot pr)
        {
            return pr.Rot;
        }

        /// <summary>
        /// The implicit conversions in this direction go through the single-argument constructors,
        /// so the missing half is filled with zero or identity.
        /// </summary>
        public static implicit operator PosRot(Vector3 p)
        {
            return new PosRot(p);
        }

        public static implicit operator PosRot(Quaternion r)
        {
            return new PosRot(r);
        }
    }

    public abstract class ToDo<T> : IToDo<T>
    {
        public abstract float GetAltitude(T obj);
        public abstract Vector3 GravityDirection(T obj);
        public abstract T MovePointToAltitude(T obj, float altitude);
        public abstract Units.Acceleration GravityAccelerationVector(T obj);
        public abstract Vector3d UniversalPosition(T obj);
        public abstract Quaternion UniversalRotation(T obj);
        public abstract UniversalTransform UniversalTransform(T obj);
        public abstract float GetWaterHeightAtFramePoint(SeaSurface.WaveSettings waveSettings, T obj, Enumerations.QueryType queryType);
        public abstract float WaterPlaneAltitudeInFrame(T obj);

        /// <summary>
        /// Scales the planet's gravity for the altitude into a vector along the given direction.
        /// </summary>
        protected Units.Acceleration InternalGravityForce(IPlanetConstants planet,float altitude, Vector3 gravityDirection)
        {
            return planet.GetGravityForAltitude(altitude).AddDirection(gravityDirection);
        }

        public Vector3 BuoyancyDirection(T obj)
        {
            // Buoyancy always points opposite to gravity, whatever T's gravity rule is.
            return -GravityDirection(obj);
        }
    }

    public class UT : ToDo<UniversalTransform>
    {
        public override float GetAltitude(UniversalTransform obj)
        {

            return obj.CalculateHeightAboveSeaLevel();
        }

        public override Vector3 GravityDirection(UniversalTransform obj)
        {
            // Flat worlds use world down regardless of position.
            if (obj.ClosestPlanet.FlatWorld)
                return Vector3.down;

            // Points from the position to the planet centre, normalised in double precision before
            // narrowing. For example, centre (0,0,0) and position (0,100,0) give (0,-1,0).
            return (obj.ClosestPlanet.PlanetCentre - obj.UniversalPosition).normalized.ToSingle();
        }

        public override UniversalTransform MovePointToAltitude(UniversalTransform obj, float altitude)
        {
            // This operation is unavailable for UniversalTransform, so callers must not request it
            // through this implementation.
            throw new System.NotSupportedException();
        }

        public override Units.Acceleration GravityAccelerationVector(UniversalTransform obj)
        {
            // Altitude and direction both come from the transform's closest planet, so gravity
            // follows whichever planet that property reports.
            return InternalGravityForce(obj.ClosestPlanet, GetAltitude(obj), GravityDirection(obj));
        }

        public override Vector3d UniversalPosition(UniversalTransform obj)
        {
            return obj.UniversalPosition;
        }

        public override Quaternion UniversalRotation(UniversalTransform obj)
        {
            return obj.UniversalRotation;
        }

        public override UniversalTransform UniversalTransform(UniversalTransform obj)
        {
            return obj;
        }

        public override float WaterPlaneAltitudeInFrame(UniversalTransform obj)
        {
            throw new System.NotSupportedException();
        }

        public override float GetWaterHeightAtFramePoint(SeaSurface.WaveSettings waveSettings, UniversalTransform obj, Enumerations.QueryType queryType)
        {
            throw new System.NotSupportedException();
        }
    }
}
