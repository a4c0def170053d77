/*
 * Base for pose sources: subclasses supply position, rotation and validity, and the shared getter
 * turns them into a local-to-world matrix.
 */
using SeltaVel.Core.Unity;
using UnityEngine;

namespace SeltaVel.Core.Returns.PositionAndRotation
{
	public abstract class PositionAndRotationReturnAbstract : IPositionAndRotationReturn, IPositionReturn, IRotationReturn
	{
		public abstract Quaternion Rotation { get; }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				// Poses the shared Transformer.Instance and reads its matrix back, so the result
				// reflects the values written just before.
				Transformer.Instance.position = Position;
				Transformer.Instance.rotation = Rotation;
				return Transformer.Instance.localToWorldMatrix;
			}
		}

		public abstract Vector3 Position { get; }

		public abstract bool Valid { get; }

		public abstract void CleanUp();
	}
}
