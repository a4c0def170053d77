/*
 * Same folder scheme as TransformOrganiser, but the root is marked DontDestroyOnLoad, so folders
 * and the objects parented to them survive scene loads. Nothing in this class registers
 * SceneChangeReset with an event or tears the singleton down.
 */
using System.Collections.Concurrent;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Core.Unity
{
    public class TransformOrganiserPersistent
    {
        public static TransformOrganiserPersistent Instance => _instance ?? (_instance = new TransformOrganiserPersistent());
        
        private ConcurrentDictionary<string, Transform> _folders = new ConcurrentDictionary<string, Transform>();
        private Transform _rootFolder = null;

        private TransformOrganiserPersistent()
        {
        }

        public void SceneChangeReset()
        {
            // Destroys the children of every folder but keeps the folders themselves.
            foreach(Transform folder in _folders.Values)
            {
                folder.DestroyChildren();
            }
        }

        public void Organise(Transform T, string name)
        {
            // Unlike TransformOrganiser, a cached folder is not rechecked for destruction; the
            // persistent root keeps folders alive across loads.
            if (!_folders.TryGetValue(name, out Transform folder))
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

        private Transform CreateFolder(string folderName)
        {
            if (_rootFolder == null) CreateRootFolder();
        
            Transform T = new GameObject().transform;
            T.name = folderName;
            T.parent = _rootFolder;
            T.position = Vector3.zero;

            return T;
        }

        private void CreateRootFolder()
        {
            _rootFolder = new GameObject().transform;
            _rootFolder.position = Vector3.zero;
            _rootFolder.name = "Transform Organiser (persistent)";
            // Only the root needs the flag; folders and their children persist as its descendants.
            GameObject.DontDestroyOnLoad(_rootFolder.gameObject);
        }

        private static TransformOrganiserPersistent _instance = null;
    }
}
