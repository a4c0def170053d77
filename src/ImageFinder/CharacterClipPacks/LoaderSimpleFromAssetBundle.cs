/*
 * Lazily fetches one named asset of type T from a bundle and caches it after the first successful
 * lookup. Until then, each Get retries and returns null.
 */
using System;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Unity;
using UnityEngine;

namespace SeltaVel.Core.ImageFinder.CharacterClipPacks
{
	public class LoaderSimpleFromAssetBundle<T> : ILoader<T> where T : UnityEngine.Object
	{
		public LoaderSimpleFromAssetBundle(string name, BundleLoader bundle)
		{
			_name = name;
			_bundle = bundle;
		}

		public T Get()
		{
			if (!_loaded && _bundle.GetThing<T>(_name, out var thing))
			{
				_loaded = true;
				_loadedObject = thing;
			}
			return _loadedObject;
		}

		public override string ToString()
		{
			return _name;
		}

		/// <summary>
		/// Loads synchronously through Get and reports success as a non-null result.
		/// </summary>
		public bool GetIfASyncLoaded(out T loaded)
		{
			loaded = Get();
			return loaded != null;
		}

		private T _loadedObject;

		private bool _loaded;

		private readonly string _name;

		private readonly BundleLoader _bundle;
	}
}
