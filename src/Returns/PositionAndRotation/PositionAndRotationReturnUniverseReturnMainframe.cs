/*
 * Converts another universal position source into main-frame coordinates on each read and takes
 * its validity from that source. The rotation is the main frame's view of universal identity and
 * does not come from the source.
 */
using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;

namespace SeltaVel.Core.Returns.PositionAndRotation
{
	public class PositionAndRotationReturnUniverseReturnMainframe : PositionAndRotationReturnAbstract
	{
		private readonly IUniversePositionReturn _coord;

		public PositionAndRotationReturnUniverseReturnMainframe(IUniversePositionReturn coord)
		{
			_coord = coord;
		}

		public override Quaternion Rotation => PlanetList.MainFrame.UniversalRotationToFrameRotation(Quaternion.identity);

		public override bool Valid => _coord.Valid;

		public override void CleanUp()
		{
		}

		public override Vector3 Position => PlanetList.MainFrame.UniversalPositionToFramePosition(_coord.Position);
	}
}
