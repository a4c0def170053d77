/*
 * Pairs a mesh with the matrix and optional tint that MeshCombiner applies when it copies the mesh
 * into a combined mesh.
 */
using SeltaVel.Core.AssetReadWrite.Obj;
using UnityEngine;

namespace SeltaVel.Core.Unity.MeshMaking
{
    public struct CombinerInstance
    {
        public ISafeMesh Mesh;
        public Matrix4x4 Trs;
        public Color? ColorToApply;

        public CombinerInstance(ISafeMesh mesh, Matrix4x4 trs, Color colorToApply)
        {
            Mesh = mesh;
            Trs = trs;
            ColorToApply = colorToApply;
        }
        
        public CombinerInstance(ISafeMesh mesh, Matrix4x4 trs)
        {
            Mesh = mesh;
            Trs = trs;
            ColorToApply = null;
        }

        /// <summary>
        /// Returns false with white when no color was given, so the combiner writes vertex colors
        /// only for tinted instances.
        /// </summary>
        public bool GetColorToApply(out Color32 color)
        {
            if (ColorToApply != null)
            {
                color = ColorToApply.Value;
                return true;
            }

            color = Color.white;
            return false;
        }

        public void CleanUp()
        {
            Mesh = null;
        }
    }
}
