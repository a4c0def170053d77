/*
 * Shared lazy loaders for the build marker material, which is copied on load, and the terrain
 * physics material.
 */
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
	public static class R_Gameplay
	{
		public static MaterialLoader BuildMarkerMaterial = new MaterialLoader("R_Gameplay/BuildMarkerMaterial");
        public static LoaderSimple<PhysicMaterial> TerrainFriction = new LoaderSimple<PhysicMaterial>("R_Gameplay/Terrain Friction");
    }
}
