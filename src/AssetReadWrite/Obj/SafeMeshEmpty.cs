/*
 * Stands for a mesh with no content, returning the shared EmptyMesh and never reporting a mesh.
 */
using UnityEngine;

namespace SeltaVel.Core.AssetReadWrite.Obj
{
    public class SafeMeshEmpty : SafeMeshBase, ISafeMesh
    {
        public Mesh GetMesh()
        {
            return EmptyMesh;
        }

        public bool HasMesh => false;

        public override bool Immutable => true;
    }
}
