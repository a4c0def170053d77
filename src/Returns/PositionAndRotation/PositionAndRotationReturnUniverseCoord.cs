/*
 * Pose from a fixed universal transform, converted into the current main frame on every read. The
 * returned values change as the main frame moves, while the stored coordinate stays the same; the
 * source is always valid.
 */
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.Returns.PositionAndRotation
{
	public class PositionAndRotationReturnUniverseCoord : PositionAndRotationReturnAbstract
	{
		private readonly UniversalTransform _coord;

		public PositionAndRotationReturnUniverseCoord(UniversalTransform coord)
		{
			_coord = coord;

			Valid = true;
		}

		public override Quaternion Rotation => PlanetList.MainFrame.UniversalRotationToFrameRotation(_coord.UniversalRotation);

		public override bool Valid { get; }

		public override void CleanUp()
		{
		}

		public override Vector3 Position => PlanetList.MainFrame.UniversalPositionToFramePosition(_coord.UniversalPosition);
	}
}
