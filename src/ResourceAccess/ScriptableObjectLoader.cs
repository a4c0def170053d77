/*
 * Loads a scriptable asset once by path and calls its OnLoaded hook before caching it; GetObject
 * returns the same instance, typed as object.
 */
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
	public class ScriptableObjectLoader<T> where T : Object, IScriptableObject
	{
		private T LoadedObject;
		private bool _loaded;
		private readonly string _name;

		public ScriptableObjectLoader(string name)
		{
			_name = name;
		}

		public T Get()
		{
			if (!_loaded)
			{
				LoadedObject = Resources.Load<T>(_name);
				// If the asset is missing, this call throws before _loaded is set, so the next Get
				// tries again.
				LoadedObject.OnLoaded();
				_loaded = true;
			}

			return LoadedObject;
		}

		public object GetObject()
		{
			return Get();
		}
	}
}
