/*
 * Defines fixed layer masks as bit sets and extension methods for setting and testing GameObject
 * layers. Masks built with ~ include every layer except the listed bits.
 */
using UnityEngine;

namespace SeltaVel.Core.Unity
{
	public class LayerMasks
	{
		/// <summary>
		/// Example: ~((1&lt;&lt;14)|(1&lt;&lt;20)|(1&lt;&lt;22)) clears bits 14, 20 and 22 and
		/// keeps the other 29.
		/// </summary>
		public static LayerMask noShieldNoSmoke = ~((1 << 14) | (1 << 20) | (1 << 22));

		public static LayerMask noShieldNoAvatarNoSmoke = ~((1 << 10) | (1 << 14) | (1 << 20) | (1 << 22));

		public static LayerMask noShield = ~((1 << 14) | (1 << 22));

		public static LayerMask smoke = 1 << 20;

		public static LayerMask noSmokeNoSyntheticTarget = ~((1 << 20) | (1 << 21) | (1 << 22));

		public static LayerMask noSmokeNoSyntheticTargetNoShield = ~((1 << 14) | (1 << 20) | (1 << 21) | (1 << 22));

		public static LayerMask noShieldNoSmokeNoTerrain = ~(
			(1 << 14)
			| (1 << 16)
			| (1 << 20)
			| (1 << 22));
		
		public static LayerMask reflectionProbe = 
			(1 << 4)
			| (1 << 10)
			| (1 << 16)
			| (1 << 19)
			| (1 << 23)
			| (1 << 24)
			| (1 << 25)
			| (1 << 26);		
		
		public static LayerMask reflectionProbeSimple = (1 << 16)
	                                                  | (1 << 4);
		
		/// <summary>
		/// Terrain and WheelCasting are the same single bit, 16.
		/// </summary>
		public static LayerMask Terrain = 1 << 16;
		
		public static LayerMask WheelCasting = 1 << 16;
	}

	public static class GameObjectLayerExtensions
	{
		public static void SetLayer(this GameObject obj, Layers layer)
		{
			// The enum value is used directly as the layer index, so it must lie in 0 to 31.
			obj.layer = (int)layer;
		}

		public static void SetLayer(this GameObject obj, ViewDistanceLayer layer)
		{
			obj.layer = (int)layer;
		}


		public static bool IsLayer(this GameObject obj, Layers layer)
		{
			return obj.layer == (int)layer; 
		}

		/// <summary>
		/// Depth-first: sets this object, then recurses into each child.
		/// </summary>
		public static void SetLayerRecursive(this GameObject obj, Layers layer)
		{
			obj.SetLayer(layer);
			
			foreach(Transform child in obj.transform)
			{
				child.gameObject.SetLayerRecursive(layer);
			}
		}
	}

	public static class LayerMaskExtension
	{
		public static bool IsInLayerMask(this LayerMask mask, GameObject obj)
		{
			return IsInLayerMask(mask, obj.layer);
		}

		public static bool IsInLayerMask(this LayerMask mask, int layer)
		{
			// Example: layer 20 against smoke, 1<<20, gives a nonzero AND, so true.
			return (mask.value & (1 << layer)) != 0;
		}
		
		public static string[] GetLayerNames(this LayerMask mask)
		{
			var names = new System.Collections.Generic.List<string>();
			
			// Checks all 32 layer indices and returns the names in ascending layer order.
			for (int i = 0; i < 32; i++)
			{
				if (!IsInLayerMask(mask, i)) continue;
				string layerName = LayerMask.LayerToName(i);
				names.Add(layerName);
			}
			
			return names.ToArray();
		}
	}
}
