/*
 * Loads a texture once by path and caches it; a missing texture is cached as null and never loaded
 * again.
 */
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
	public class TexLoader
	{
		private Texture2D LoadedObject;
		private bool _loaded;
		private string _name;

		public TexLoader(string name)
		{
			_name = name;
		}

		public Texture2D Get()
		{
			if (!_loaded)
			{
				LoadedObject = Resources.Load<Texture2D>(_name);
				_loaded = true;
			}
			return LoadedObject;
		}
	}
}
