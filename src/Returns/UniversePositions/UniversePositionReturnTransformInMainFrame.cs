/*
 * Converts a transform's world position into universal coordinates through the main frame on every
 * read. Once the transform is destroyed, the source becomes invalid and reports universal zero.
 */
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;

namespace SeltaVel.Core.Returns.UniversePositions
{
	public class UniversePositionReturnTransformInMainFrame : UniversePositionReturnAbstract
	{
		private readonly Transform _t;

		public UniversePositionReturnTransformInMainFrame(Transform transform)
		{
			_t = transform;
		}

		public override bool Valid => _t != null;

		public override Vector3d Position => Valid ? PlanetList.MainFrame.FramePositionToUniversalPosition(_t.position) : Vector3d.Zero;
	}
}
