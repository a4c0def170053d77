/*
 * Exposes a live IGlobalPosition as a follow-type transform return, recomputing its universal
 * transform and rotation from the position on every read.
 */
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Returns.UnviersalTransforms;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning
{
	public class UniversalTransformReturnGlobalPosition : UniversalTransformReturnAbstract
	{
		private readonly IGlobalPosition _globalPosition;

		public UniversalTransformReturnGlobalPosition(IGlobalPosition globalPosition)
		{
			_globalPosition = globalPosition;
		}

		public override UniversalTransform UniversalTransform => _globalPosition.GetCoord();
		/// <summary>
		/// Validity only checks that a position was supplied; it does not check that position's own
		/// frame.
		/// </summary>
		public override bool Valid => _globalPosition != null;

		public override ForceOrderType OrderType => ForceOrderType.Follow;
 
		public override Quaternion GetRotationInFrame(UniverseRepresentation.Positioning.Frames.UniversalFrame frame)
		{

 
			// The stored rotation is relative to its own frame, so it is made universal before
			// converting it into the target frame.
			return frame.UniversalRotationToFrameRotation(UniMath.GlobalPosition.UniversalRotation(_globalPosition));
		}

		public override bool IsRelativeTo(object obj)
		{
			// Reference comparison: only the wrapped position instance itself counts as related.
			return obj == _globalPosition;
		}
	}
}
