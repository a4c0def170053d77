using SeltaVel.Core.Id;
using UnityEngine;

namespace SeltaVel.Core.Unity.MeshMaking
{
    /// <summary>
    /// Supplied by the game. May swap the shared material for an instanced copy through ref.
    /// </summary>
    public interface IMaterialFinder
    {
        void GetInstancedMaterialIfNeeded(ComponentId materialReference, ref Material material);
    }
}
