/*
 * Answers the same position queries for IGlobalPosition objects. Each query looks up the object's
 * frame and forwards the object's frame-space Position to UniMath.Frame for that frame. Rotation
 * and transform queries instead call the object's frame directly with its Position and Rotation.
 */
using SeltaVel.Core.Types;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Units;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.SeaSurface;
using Vectrosity;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
	public class GP : ToDo<IGlobalPosition>
	{
		public override float GetAltitude(IGlobalPosition obj)
		{
			// Each query resolves the frame anew through GetFrame, so an object that has changed
			// frames is measured in its current one.
			return UniMath.Frame(obj.GetFrame()).GetAltitude(obj.Position);
		}

		public override Vector3 GravityDirection(IGlobalPosition obj)
		{
			return UniMath.Frame(obj.GetFrame()).GravityDirection(obj.Position);
		}

		public override IGlobalPosition MovePointToAltitude(IGlobalPosition obj, float altitude)
		{
			// The moved point replaces the object's Position, so the caller's object is changed in
			// place and that same instance is returned.
			PosRot t = UniMath.Frame(obj.GetFrame()).MovePointToAltitude(obj.Position, altitude);
			obj.Position = t;

			return obj;
		}

		public override Acceleration GravityAccelerationVector(IGlobalPosition obj)
		{
			return UniMath.Frame(obj.GetFrame()).GravityAccelerationVector(obj.Position);
		}

		public override Vector3d UniversalPosition(IGlobalPosition obj)
		{
			return UniMath.Frame(
				obj.GetFrame()).UniversalPosition(
				obj.Position
			);
		}

		public override Quaternion UniversalRotation(IGlobalPosition obj)
		{
			return obj.GetFrame().FrameRotationToUniversalRotation(obj.Rotation);
		}

		public override UniversalTransform UniversalTransform(IGlobalPosition obj)
		{
			return obj.GetFrame().GetCoord(obj.Position, obj.Rotation);
		}
		public override float GetWaterHeightAtFramePoint(WaveSettings waveSettings, IGlobalPosition obj, QueryType queryType)
		{
			return UniMath.Frame(obj.GetFrame()).GetWaterHeightAtFramePoint(waveSettings, obj.Position, queryType);
		}

		public override float WaterPlaneAltitudeInFrame(IGlobalPosition obj)
		{
			return UniMath.Frame(obj.GetFrame()).WaterPlaneAltitudeInFrame(obj.Position);
		}
	}
}
