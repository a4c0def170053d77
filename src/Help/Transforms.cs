/*
 * Static helpers that move positions, directions, rotations and matrices between a parent frame
 * and the global frame. Going to global applies the parent rotation and then adds the parent
 * position; going to local subtracts and then applies the inverse rotation. The Vector3d overloads
 * keep the parent position in double precision and only convert the relative offset to single.
 * When Constants.Get.IsUnitTesting is set, the inverse comes from the Inverse() extension instead
 * of Quaternion.Inverse.
 */
using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Help
{
    public static class Transforms
    {
        /// <summary>
        /// Builds a frame whose forward axis is v, with up as the reference, and applies r inside
        /// that frame. It returns the new forward direction, so the result is a unit vector and the
        /// length of v is lost.
        /// </summary>
        public static Vector3 RotateVectorByALocalRotation(
            Vector3 v,
            Quaternion r)
        {
            Quaternion rFacingZAxis = Quaternion.LookRotation(v, Vector3.up);
            Quaternion rInGlobalFrame = LocalRotationToGlobalRotation(r, rFacingZAxis);

            return rInGlobalFrame * Vector3.forward;
        }
        public static Vector3 GlobalToLocal(Vector3 global, Vector3 parentPosition, Quaternion parentRotation)
        {
            return parentRotation.Inverse() * (global - parentPosition);
        }
        /// <summary>
        /// Subtracts in double precision before converting to single, so large coordinates lose
        /// less precision than they would if each were converted first.
        /// </summary>
        public static Vector3 GlobalToLocal(Vector3d global, Vector3d parentPosition, Quaternion parentRotation)
        {
            if (parentRotation == Quaternion.identity) //we don't want at trancendental functions needlessly. Seems to happen by accident with quaternions sometimes
                return (global - parentPosition).ToSingle();

            return Quaternion.Inverse(parentRotation) * (global - parentPosition).ToSingle();
        }
        public static Vector3 LocalToGlobal(this Vector3 local, Vector3 parentPosition, Quaternion parentRotation)
        {
            return parentPosition + parentRotation * local;
        }
        public static Vector3d LocalToGlobal(Vector3 local, Vector3d parentPosition, Quaternion parentRotation)
        {
            return parentPosition + (parentRotation * local);
        }
        /// <summary>
        /// The local offset is converted to single before rotation, and the result is added back to
        /// the double-precision parent position.
        /// </summary>
        public static Vector3d LocalToGlobal(Vector3d local, Vector3d parentPosition, Quaternion parentRotation)
        {
            return parentPosition + parentRotation * local.ToSingle();
        }

        public static Quaternion GlobalRotationToLocalRotation(Quaternion global, Quaternion parentRotation)
        {
            if (SeltaVel.Core.Constants.Get.IsUnitTesting) //unity stubs mess with the equals and throw errors in tests
                return parentRotation.Inverse() * global;

            return Quaternion.Inverse(parentRotation) * global;
        }

        public static Vector3 GlobalDirectionToLocalDirection(Vector3 global, Quaternion parentRotation)
        {
            if (SeltaVel.Core.Constants.Get.IsUnitTesting) //unity stubs mess with the equals and throw errors in tests
                return parentRotation.Inverse() * global;

            return Quaternion.Inverse(parentRotation) * global;
        }

        public static Vector3 LocalDirectionToGlobalDirection(Vector3 local, Quaternion parentRotation)
        {
            return parentRotation * local;
        }

        public static Quaternion LocalRotationToGlobalRotation(this Quaternion local, Quaternion parentRotation)
        {
            return parentRotation * local;
        }

        public static Matrix4x4 LocalMatrixToGlobalMatrix(Matrix4x4 parent, Matrix4x4 childLocal)
        {
            return parent * childLocal;
        }

        /// <summary>
        /// Multiplying by the inverse of the parent undoes LocalMatrixToGlobalMatrix, giving the
        /// child's matrix relative to the parent.
        /// </summary>
        public static Matrix4x4 GlobalMatrixToLocalMatrix(Matrix4x4 parent, Matrix4x4 childGlobal)
        {
            return parent.inverse * childGlobal;
        }
    }
}
