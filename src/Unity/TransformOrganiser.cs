/*
 * Groups runtime objects under named folder GameObjects beneath one root, creating the folders and
 * the root on demand. The singleton registers for scene change and teardown in its constructor. On
 * scene change every folder's children are destroyed; teardown drops the instance and unregisters.
 */
using System.Collections.Concurrent;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Core.Unity
{
    public class TransformOrganiser
    {
        public static TransformOrganiser Instance => _instance ?? (_instance = new TransformOrganiser());

        readonly ConcurrentDictionary<string, Transform> _folders = new ConcurrentDictionary<string, Transform>();
        Transform _rootFolder = null;

        TransformOrganiser()
        {
            // Registration happens per instance, so a new instance created after TearDown
            // registers again.
            TestTearDown.RegisterForSingletonTeardown(TeardownPhase.SecondLast, TearDown);
            GameEvents.SceneChange.RegWithEvent(SceneChangeReset);
        }

        void TearDown()
        {
            _instance = null;
            GameEvents.SceneChange.UnregWithEvent(SceneChangeReset);
        }
        
        public void SceneChangeReset()
        {
            foreach(var folder in _folders.Values)
            {
                folder.DestroyChildren();
            }
        }

        public void Organise(Transform T, string name)
        {
            // A folder destroyed with its scene is made again.
            if (!_folders.TryGetValue(name, out Transform folder) || folder == null)
            {
                folder = CreateFolder(name);
                _folders[name] = folder;
            }
            
            T.parent = folder;
        }
        
        public void ClearObjects(string name)
        {
            if (_folders.TryGetValue(name, out Transform folder))
            {
                folder.DestroyChildren();
            }
        }
        
        Transform CreateFolder(string name)
        {
            // The root is also remade if it was destroyed, since this check uses Unity's null
            // comparison too.
            if (_rootFolder == null) CreateRootFolder();
        
            Transform f = new GameObject().transform;
            f.name = name;
            f.parent = _rootFolder;
            f.position = Vector3.zero;

            return f;
        }

        void CreateRootFolder()
        {
            _rootFolder = new GameObject().transform;
            _rootFolder.position = Vector3.zero;
            _rootFolder.name = "Transform Organiser";
        }

        private static TransformOrganiser _instance = null;
    }
}
