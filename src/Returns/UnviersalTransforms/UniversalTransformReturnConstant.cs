/*
 * Universal transform fixed at construction: always valid, of order type Constant and relative to
 * no object. Its rotation is converted into whatever frame the caller passes.
 */
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.Returns.UnviersalTransforms
{
	public class UniversalTransformReturnConstant : UniversalTransformReturnAbstract
	{
		UniversalTransform _universalTransform;

		public UniversalTransformReturnConstant(UniversalTransform universalTransform)
		{
			_universalTransform = universalTransform;
		}

		public override bool Valid => true;

		public override UniversalTransform UniversalTransform => _universalTransform;

		public override ForceOrderType OrderType => ForceOrderType.Constant;

		/// <summary>
		/// Returns false for every object, because a fixed transform depends on nothing.
		/// </summary>
		public override bool IsRelativeTo(object obj)
		{
			return false;
		}

		public override Quaternion GetRotationInFrame(UniversalFrame frame)
		{
			return frame.UniversalRotationToFrameRotation(_universalTransform.UniversalRotation);
		}
	}
}
