using UnityEngine;

namespace SeltaVel.Common.ChunkCreators.Chunks.Utilities
{
    public static class MeshHelp
    {
        /// <summary>
        /// Throws SecurityException off the main thread, as Unity does for any new mesh.
        /// </summary>
        public static Mesh EmptyMeshGen()
        {
            return new Mesh();
        }

        /// <summary>
        /// Main thread only. A destroyed or missing mesh is left alone.
        /// </summary>
        public static void EmptyThisMesh(Mesh mesh)
        {
            if (mesh != null)
            {
                mesh.Clear();
            }
        }

        /// <summary>
        /// A normal under a scale turns by the inverse scale, then is made unit length again. For
        /// example (1, 1, 0) under scale (2, 1, 1) becomes (0.5, 1, 0) normalised.
        /// </summary>
        public static Vector3 ScaleNormal(this Vector3 normal, Vector3 scale)
        {
            return new Vector3(normal.x / scale.x, normal.y / scale.y, normal.z / scale.z).normalized;
        }

        /// <summary>
        /// Rotates the direction in xyz and keeps w, the bitangent sign.
        /// </summary>
        public static Vector4 TangentRotate(this Vector4 tangent, Quaternion rotation)
        {
            Vector3 direction = rotation * new Vector3(tangent.x, tangent.y, tangent.z);
            return new Vector4(direction.x, direction.y, direction.z, tangent.w);
        }
    }
}
