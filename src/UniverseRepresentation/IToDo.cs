/*
 * Declares, generically over a position type T, queries for altitude, gravity, universal pose and
 * the water surface, so callers can use any kind of position through one interface.
 */
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
    /// <summary>
    /// The spatial queries UniMath hands out for one kind of position (see ToDo).
    /// </summary>
    public interface IToDo<T>
    {
        float GetAltitude(T obj);

        Vector3 GravityDirection(T obj);

        T MovePointToAltitude(T obj, float altitude);

        Units.Acceleration GravityAccelerationVector(T obj);

        Vector3d UniversalPosition(T obj);

        Quaternion UniversalRotation(T obj);

        UniversalTransform UniversalTransform(T obj);

        /// <summary>
        /// The QueryType picks a case such as Waveless or MaxPossible, as it does in WaveQuery.
        /// </summary>
        float GetWaterHeightAtFramePoint(SeaSurface.WaveSettings waveSettings, T obj, Enumerations.QueryType queryType);

        float WaterPlaneAltitudeInFrame(T obj);

        Vector3 BuoyancyDirection(T obj);
    }
}
