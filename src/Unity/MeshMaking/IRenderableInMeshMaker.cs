using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Unity.MeshMaking
{
    /// <summary>
    /// A piece drawn through a MeshMaker rather than by its own renderer.
    /// </summary>
    public interface IRenderableInMeshMaker
    {
        Vector3 GameWorldPosition { get; }

        Quaternion GameWorldRotation { get; }

        Vector3i LocalPosition { get; }

        Quaternion LocalRotation { get; }

        bool IsNotDeleted { get; }

        /// <summary>
        /// Called when the piece is added, so it can stop drawing itself.
        /// </summary>
        void InMeshMaker();

        /// <summary>
        /// Called when the piece leaves, so it can draw itself again.
        /// </summary>
        void NoLongerInMeshMaker();
    }
}
