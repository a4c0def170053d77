/*
 * Shared lazy loaders for vehicle resources: a physics material, prefabs to spawn, a copied
 * low-detail material and a low-detail mesh.
 */
using SeltaVel.Core.Unity;
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
    public class R_Vehicles
    {
        /// <summary>
        /// The lambda runs only on the first Get, and its result is cached from then on.
        /// </summary>
        public static Loader<PhysicMaterial> SubConstructablePhysicsMaterial = new Loader<PhysicMaterial>(() => Resources.Load<PhysicMaterial>("R_Vehicles/SubConstructPhysicsMaterial"));
        public static GameObjectLoader DesignViewer = new GameObjectLoader("R_Vehicles/DesignViewer");
        public static MaterialLoader LowLodMaterial = new MaterialLoader("R_Vehicles/LowLodMaterial");
        /// <summary>
        /// This mesh is read from a prefab's MeshFilter, not loaded as a mesh asset.
        /// </summary>
        public static MeshLoader LowLodCube = new MeshLoader("R_Vehicles/LowLodCube");
        public static GameObjectLoader DamageParticleSystem = new GameObjectLoader("R_Vehicles/DamageDisplaySystem");
        public static GameObjectLoader ChunkMeshRenderer = new GameObjectLoader("R_Vehicles/ChunkMeshRenderer");
        public static GameObjectLoader LowLodChunkMeshRenderer = new GameObjectLoader("R_Vehicles/LowLodChunkMeshRenderer");
    }
}
