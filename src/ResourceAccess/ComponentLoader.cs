/*
 * Loads a prefab from Resources by path, caches it and spawns copies, handing back component T on
 * each copy. Every overload ends in the world-pose overload, which does the loading and throws if
 * the prefab is missing. The overloads differ only in how they work out the spawn pose and the
 * parent.
 */
using System;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
	public class ComponentLoader<T> where T : Component
	{
		private readonly string _name;
		/// <summary>
		/// Prefab from Resources; stays null until first use and is loaded again on each call while
		/// it is still null.
		/// </summary>
		private GameObject _cache = null;

		public ComponentLoader(string name)
		{
			_name = name;
		}

		public T InstantiateACopy(Vector3 position, Quaternion rotation)
		{
			if (_cache == null)
			{
				_cache = Resources.Load(_name) as GameObject;
			}
			// A missing or non-GameObject resource leaves the cache null, so the spawn fails here
			// with the path instead of passing null to Instantiate.
			if (_cache == null)
			{
				throw new Exception($"Could not find resource {_name}");
			}

			var go = UnityEngine.Object.Instantiate(_cache, position, rotation);

			return go.EnsureComponent<T>();
		}

		public T InstantiateACopy(Transform parent)
		{
			if (parent != null)
			{
				// Spawned at the parent's world pose, then reparented through the property setter,
				// which keeps the world pose, so the copy ends at zero local offset.
				var copy = InstantiateACopy(parent.position, parent.rotation);
				copy.transform.parent = parent;
				return copy;
			}

			return InstantiateACopy();
		}

		public T InstantiateACopyUi(Transform parent)
		{
			if (parent != null)
			{
				var copy = InstantiateACopy();
				// False keeps the zero pose given at spawn as local values, so the copy sits at the
				// parent, as UI layout needs.
				copy.transform.SetParent(parent, false);
				return copy;
			}

			return InstantiateACopy();
		}

		/// <summary>
		/// Unlike the single-parent overload, parent must not be null here because TransformPoint
		/// is called on it.
		/// </summary>
		public T InstantiateACopy(Transform parent, Vector3 localPosition, Quaternion localRotation)
		{
			var copy = InstantiateACopy(parent.TransformPoint(localPosition), localRotation.LocalRotationToGlobalRotation(parent.rotation));
			copy.transform.parent = parent;
			return copy;
		}

		public T InstantiateACopy(Vector3 parentWorldPosition, Quaternion parentWorldRotation, Vector3 localPosition, Quaternion localRotation)
		{
			return InstantiateACopy(Transforms.LocalToGlobal(localPosition, parentWorldPosition, parentWorldRotation), localRotation.LocalRotationToGlobalRotation(parentWorldRotation));
		}

		public T InstantiateACopy()
		{
			return InstantiateACopy(Vector3.zero, Quaternion.identity);
		}

		/// <summary>
		/// Returns the cached prefab itself, not a copy, and gives null for a missing resource
		/// instead of throwing.
		/// </summary>
		public GameObject Get()
		{
			if (!_cache)
			{
				_cache = Resources.Load(_name) as GameObject;
			}
			return _cache;
		}
	}
}
