/*
 * Loads a prefab once by path and spawns copies of it, placed by local offsets under a parent, by
 * a parent's world pose, or by a direct world pose. Every spawn goes through Get, so the first
 * spawn triggers the load.
 */
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
	public class GameObjectLoader
	{
		private readonly string _name;
		/// <summary>
		/// Set after the first attempt even when the load yields null, so a missing resource is
		/// never loaded again.
		/// </summary>
		private bool _loaded = false;
		private GameObject _cache = null;

		public GameObjectLoader(string strName)
		{
			_name = strName;
		}

		public GameObject Get()
		{
			if (!_loaded)
			{
				_cache = Resources.Load(_name) as GameObject;
				_loaded = true;
			}
			return _cache;
		}

		public GameObject InstantiateACopy(Transform parent)
		{
			return InstantiateACopy(parent, Vector3.zero, Quaternion.identity);
		}

		public GameObject InstantiateACopy()
		{
			return InstantiateACopy(Vector3.zero, Quaternion.identity);
		}

		public GameObject InstantiateACopy(Transform parent, Vector3 localPosition, Quaternion localRotation)
		{
			GameObject go = Object.Instantiate(Get());
			// The parent is set before the local values so they are measured in the parent's
			// space; with a null parent they act as world values.
			go.transform.parent = parent;
			go.transform.localPosition = localPosition;
			go.transform.localRotation = localRotation;
			return go;
		}

		public GameObject InstantiateACopy(Vector3 parentWorldPosition, Quaternion parentWorldRotation, Vector3 localPosition, Quaternion localRotation)
		{
			GameObject go = Object.Instantiate(Get());
			// The copy has no parent, so these local setters place it at the world pose computed
			// from the parent pose and the offsets.
			go.transform.localPosition = SeltaVel.Core.Help.Transforms.LocalToGlobal(localPosition, parentWorldPosition, parentWorldRotation);
			go.transform.localRotation = SeltaVel.Core.Help.Transforms.LocalRotationToGlobalRotation(localRotation, parentWorldRotation);
			return go;
		}

		public GameObject InstantiateACopy(Vector3 worldPosition, Quaternion worldRotation)
		{
			GameObject go = Object.Instantiate(Get());
			go.transform.position = worldPosition;
			go.transform.rotation = worldRotation;
			return go;
		}

		public string GetName()
		{
			return _name;
		}
	}
}
