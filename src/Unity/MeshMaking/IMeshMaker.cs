/*
 * Declares a mesh builder's contract: counting and adding meshes, a NeedsUpdate flag with
 * UpdateIfNeeded, and an origin transform and a mesh transform.
 */
using UnityEngine;

namespace SeltaVel.Core.Unity.MeshMaking
{
    public interface IMeshMaker
    {
        int MeshCount { get; }

        bool NeedsUpdate { get; set; }

        Transform OriginTransform { get; }

        Transform MeshTransform { get; }

        void Add(MeshInfo meshInfo);

        void RemoveOld();

        void CheckForColorChanges();

        void UpdateIfNeeded();

        void TemporarilyDisable();

        void ClearAllMeshesOut();
    }
}
