/*
 * Follows a Unity transform's world pose. Once the transform is destroyed or CleanUp clears it,
 * the source turns invalid and reports the origin and identity.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.PositionAndRotation
{
	public class PositionAndRotationReturnTransform : PositionAndRotationReturnAbstract
	{
		private Transform _transform;

		public PositionAndRotationReturnTransform(Transform transform)
		{
			_transform = transform;
		}

		/// <summary>
		/// Unity's null check also counts a destroyed transform as null.
		/// </summary>
		public override bool Valid => _transform != null;

		public override void CleanUp()
		{
			_transform = null;
		}

		public override Vector3 Position => Valid ? _transform.position : Vector3.zero;

		public override Quaternion Rotation => Valid ? _transform.rotation : Quaternion.identity;
	}
}
