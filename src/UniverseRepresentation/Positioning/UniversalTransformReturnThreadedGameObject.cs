/*
 * Exposes an IThreadedGameObject as a follow-type transform return, building coordinates from its
 * SafePosition and SafeRotation in the frame of its global position.
 */
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Returns.UnviersalTransforms;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning
{
	public class UniversalTransformReturnThreadedGameObject : UniversalTransformReturnAbstract
	{
		private readonly IThreadedGameObject _threaded;

		public UniversalTransformReturnThreadedGameObject(IThreadedGameObject threaded)
		{
			_threaded = threaded;
		}

		public override UniversalTransform UniversalTransform 
			=> _threaded.GlobalPosition.GetFrame().GetCoord(_threaded.SafePosition, _threaded.SafeRotation);
		/// <summary>
		/// The null-conditional chain makes a missing object, global position or frame read as
		/// invalid instead of throwing, and an object that no longer exists is invalid too.
		/// </summary>
		public override bool Valid
			=> _threaded?.GlobalPosition?.GetFrame() != null && _threaded.Exists;
		public override ForceOrderType OrderType => ForceOrderType.Follow;

		public override Quaternion GetRotationInFrame(UniversalFrame frame)
		{
			return frame.UniversalRotationToFrameRotation(_threaded.SafeRotation);
		}

		public override bool IsRelativeTo(object obj) => obj == _threaded;
	}
}
