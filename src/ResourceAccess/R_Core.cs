/*
 * Shared loaders for core prefabs: an empty mesh object to spawn, a text box component to spawn,
 * and a field-of-fire marker singleton created on demand and exposed through its interface.
 */
using SeltaVel.Core.Unity;

namespace SeltaVel.Core.ResourceAccess
{
	public class R_Core
	{
		public static GameObjectLoader EmptyMeshFilterWithRenderer = new GameObjectLoader("R_Core/empty mesh filter and renderer");
		public static ComponentLoader<TextCube> ForceViewBox = new ComponentLoader<TextCube>("R_Core/force view box");
		public static SingletonMakerWithInterface<FieldOfFireMarker, IFieldOfFireMarker> FieldOfFireMarker = new SingletonMakerWithInterface<SeltaVel.Core.Unity.FieldOfFireMarker, IFieldOfFireMarker>("R_Core/field of fire markers");
	}
}
