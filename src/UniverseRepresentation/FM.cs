/*
 * Answers position queries for PosRot points in the single UniversalFrame given at construction.
 * Altitude, moving to an altitude and gravity direction are delegated to the frame's PlanetInfo,
 * while universal position, rotation and transform go to the frame itself. Gravity acceleration
 * combines the planet, the point's altitude and its direction.
 */
using SeltaVel.Core.Types;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Units;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.SeaSurface;
using Vectrosity;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
	public class FM : ToDo<PosRot>
	{
		UniversalFrame _frame;

		public FM(UniversalFrame frame)
		{
			_frame = frame;
		}

		public override float GetAltitude(PosRot framePosition)
		{
			return _frame.PlanetInfo.AltitudeAtThisFramePos(framePosition);
		}

		public override Vector3 GravityDirection(PosRot framePosition)
		{
			// On a flat world gravity points straight down for every point, without asking
			// PlanetInfo.
			if (_frame.PlanetInfo.Planet.FlatWorld)
				return Vector3.down;

			return _frame.PlanetInfo.GravityDirectionAtThisFramePos(framePosition);
		}

		public override PosRot MovePointToAltitude(PosRot framePosition, float altitude)
		{
			return _frame.PlanetInfo.MoveFramePointToAltitude(framePosition, altitude);
		}

		public override Acceleration GravityAccelerationVector(PosRot obj)
		{
			return InternalGravityForce(_frame.PlanetInfo.Planet, GetAltitude(obj), GravityDirection(obj));
		}

		public override Vector3d UniversalPosition(PosRot obj)
		{
			return _frame.FramePositionToUniversalPosition(obj);
		}

		public override Quaternion UniversalRotation(PosRot obj)
		{
			return _frame.FrameRotationToUniversalRotation(obj);
		}

		public override UniversalTransform UniversalTransform(PosRot obj)
		{
			return _frame.GetCoord(obj.Pos, obj.Rot);
		}
		public override float GetWaterHeightAtFramePoint(WaveSettings waveSettings, PosRot obj, QueryType queryType)
		{
			return WaveQuery.GetHeightAtPoint_CorrectionForFrameWaterHeightNeeded(waveSettings, obj, queryType) + WaterPlaneAltitudeInFrame(PosRot.zero);
		}

		/// <summary>
		/// The result is the negated altitude of the frame origin, whatever point is passed: if the
		/// origin sits 12 above the surface, the water plane lies at -12 in frame space.
		/// </summary>
		public override float WaterPlaneAltitudeInFrame(PosRot obj)
		{
			return -GetAltitude(PosRot.zero);
		}
	}
}
