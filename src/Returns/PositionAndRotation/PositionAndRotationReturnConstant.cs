/*
 * Pose fixed at construction and always valid; CleanUp has nothing to release, so the pose stays
 * readable after it.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.PositionAndRotation
{
	public class PositionAndRotationReturnConstant : PositionAndRotationReturnAbstract
	{
		public PositionAndRotationReturnConstant(Vector3 p, Quaternion r)
		{
			Rotation = r;
			Position = p;
			Valid = true;
		}

		public override Quaternion Rotation { get; }

		public override bool Valid { get; }

		public override void CleanUp()
		{
		}

		public override Vector3 Position { get; }
	}
}
