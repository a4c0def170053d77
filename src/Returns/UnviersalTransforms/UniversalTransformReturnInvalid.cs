/*
 * Universal transform that is never valid. It reports a new zero-position identity transform on
 * each read, order type Constant, no relation to any object, and identity rotation in any frame.
 */
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.Returns.UnviersalTransforms
{
	public class UniversalTransformReturnInvalid : UniversalTransformReturnAbstract
	{
		public override bool Valid => false;

		public override UniversalTransform UniversalTransform => new UniversalTransform(Vector3d.Zero, Quaternion.identity);

		public override ForceOrderType OrderType => ForceOrderType.Constant;

		public override bool IsRelativeTo(object obj)
		{
			return false;
		}

		/// <summary>
		/// The frame is not read here, so a null frame is accepted.
		/// </summary>
		public override Quaternion GetRotationInFrame(UniversalFrame frame)
		{
			return Quaternion.identity;
		}
	}
}
