/*
 * Loads a material once by path and caches it. By default the cache holds a private copy, so edits
 * made through the returned material leave the shared asset untouched.
 */
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
	public class MaterialLoader
	{
		private string _name;
		private bool _makeACopy;
		private bool _loaded = false;
		private Material _cache = null;

		public MaterialLoader(string strName, bool makeACopy = true)
		{
			_name = strName;
			_makeACopy = makeACopy;
		}

		public Material Get()
		{
			if (!_loaded)
			{
				_cache = Resources.Load<Material>(_name);
				if (_makeACopy)
				{
					_cache = new Material(_cache);
				}
				_loaded = true;
			}
			return _cache;
		}
	}
}
