/*
 * Reads a mesh by spawning a prefab from Resources, wrapping its MeshFilter's shared mesh and
 * destroying the temporary object at once. Under unit testing it returns an empty mesh instead.
 */
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.Constants;
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
	public class MeshLoader
	{
		private string _name;
		private bool _loaded = false;
		private ISafeMesh _cache = null;

		public MeshLoader(string strName)
		{
			_name = strName;
		}

		public ISafeMesh Get()
		{
			if (!_loaded)
			{
			    if (!SeltaVel.Core.Constants.Get.IsUnitTesting)
			        LoadIt();
			    else
			    {
			        // Returns without caching or setting _loaded, so each call during tests gets a
			        // new empty mesh.
			        return new SafeMeshEmpty();
                }

				_loaded = true;
			}
			return _cache;
		}

	    void LoadIt()
	    {
			var go = Object.Instantiate(Resources.Load(_name)) as GameObject;

			_cache = new SafeMeshImmutable(go.GetComponent<MeshFilter>().sharedMesh);
			Object.DestroyImmediate(go);
	    }
    }
}
