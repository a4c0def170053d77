/*
 * Keeps one live spawned instance of a prefab's component and spawns a new one when the previous
 * one has been destroyed. The interface variant works the same way but returns the instance typed
 * as the interface. The prefab and the instance are cached separately, so a destroyed instance is
 * replaced without loading the prefab again.
 */
using SeltaVel.Core.CSharp;
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
	public class SingletonMaker<T> where T : Component
	{
        private readonly string _name;
        private GameObject _cache = null;
        private T _singleton = null;

        public SingletonMaker(string name)
		{
			_name = name;
		}

		public T GetSingleton()
		{
			// Unity's overloaded null check treats a destroyed component as null, so a destroyed
			// singleton causes a new spawn.
			if (_singleton == null || _singleton.transform == null)
			{
				if (_cache == null)
                {
                    _cache = Resources.Load(_name) as GameObject;
                }


				GameObject instantiate = Object.Instantiate(_cache);
                _singleton = instantiate.EnsureComponent<T>();
			}
            return _singleton;
        }
    }

    /// <summary>
    /// Same logic as above; T must implement TInterface so the component can be returned as the
    /// interface directly.
    /// </summary>
    public class SingletonMakerWithInterface<T, TInterface> where T : Component, TInterface
    {
        private readonly string _name;
        private GameObject _cache = null;
        private T _singleton = null;

        public SingletonMakerWithInterface(string name)
        {
            _name = name;
        }

        public TInterface GetSingleton()
        {
            if (_singleton == null || _singleton.transform == null)
            {
                if (_cache == null)
                {
                    _cache = Resources.Load(_name) as GameObject;
                }

                GameObject instantiate = Object.Instantiate(_cache);
                _singleton = instantiate.EnsureComponent<T>();
            }
            return _singleton;
        }
    }
}
