/*
 * Wraps a caller-supplied factory so it runs once, on the first Get, and caches its result, null
 * included; GetIfASyncLoaded loads synchronously and returns true on every call.
 */
using System;

namespace SeltaVel.Core.ResourceAccess
{
	public class Loader<T> : ILoader<T> where T : class
	{
		private T LoadedObject;
		private bool _loaded;
		private Func<T> _fnLoader;

		public Loader(Func<T> fnLoader)
		{
			_fnLoader = fnLoader;
		}

		public T Get()
		{
			if (!_loaded)
			{
				LoadedObject = _fnLoader.Invoke();
				_loaded = true;
			}
			return LoadedObject;
		}

		public bool GetIfASyncLoaded(out T loaded)
		{
			loaded = Get();
			return true;
		}
	}
}
