/*
 * Loads one Resources asset of type T by path, either synchronously through Get or through a
 * coroutine that GetIfASyncLoaded starts on its first poll. Both paths fill the same cache.
 */
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
	public class LoaderSimple<T> : ILoader<T> where T : Object
	{
		private T LoadedObject;
		private bool _loaded;
		private readonly string _name;

		/// <summary>
		/// Stops a second async request from starting; a Get made while the request is still
		/// running does its own synchronous load.
		/// </summary>
		private bool _loadingStarted = false;

		public LoaderSimple(string name)
		{
			_name = name;
		}

		public T Get()
		{
			if (!_loaded)
			{
				LoadedObject = Resources.Load<T>(_name);
				_loaded = true;
			}
			return LoadedObject;
		}

		public override string ToString()
		{
			return _name;
		}

		public System.Collections.IEnumerator GetAsync()
		{
			if (!_loadingStarted)
			{
				_loadingStarted = true;
				ResourceRequest wait = Resources.LoadAsync<T>(_name);
				// Polls of GetIfASyncLoaded return false until this request finishes and the cache
				// is set below.
				yield return wait;
				LoadedObject = wait.asset as T;
				_loaded = true;
			}
		}

		public bool GetIfASyncLoaded(out T loaded)
		{
			loaded = default(T);

			if (_loaded)
			{
				loaded = LoadedObject;
				return true;
			}
			else
			{
				if (!_loadingStarted)
					CoroutineLaunch.StartThisCoroutine(GetAsync());

				return false;
			}
		}
	}
}
