// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A scene object: a list of components (Transform first), an active flag, layer and tag.
    /// Every GameObject made with `new` is in the scene (GameObject.Find and the FrameDriver see it)
    /// until destroyed; MarkAsAsset() takes one out of the scene (for prefabs that Resources hands out).
    /// </summary>
    public sealed partial class GameObject : Object
    {
        private static readonly List<GameObject> s_scene = new List<GameObject>();

        [NonSerialized] internal readonly List<Component> m_components = new List<Component>();
        [NonSerialized] private bool m_activeSelf = true;
        [NonSerialized] private bool m_inScene;
        [NonSerialized] private Transform m_transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, null)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_transform = new Transform();
            Attach(m_transform);
            lock (s_scene)
                s_scene.Add(this);
            m_inScene = true;
            if (components != null)
                foreach (Type t in components)
                    AddComponent(t);
        }

        /// <summary>
        /// Takes this object (and its children) out of the scene, as a prefab asset: Find and the
        /// FrameDriver skip it and its behaviours don't wake; call it before adding components.
        /// Instantiate makes scene copies of it.
        /// </summary>
        internal void MarkAsAsset()
        {
            lock (s_scene)
                s_scene.Remove(this);
            m_inScene = false;
            foreach (Transform child in transform)
                child.gameObject.MarkAsAsset();
        }

        /// <summary>Live scene objects, in creation order (a copy).</summary>
        internal static List<GameObject> SceneObjects()
        {
            lock (s_scene)
                return new List<GameObject>(s_scene);
        }

        internal bool inScene => m_inScene;

        public GameObject gameObject => this;

        public Transform transform => m_transform;

        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and reports an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string can be set here, and CompareTag just compares strings; Unity reports an error
        /// for a tag that is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string tag) => this.tag == tag;

        public bool activeSelf => m_activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.parent)
                    if (!t.gameObject.m_activeSelf)
                        return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (value == m_activeSelf)
                return;
            bool wasActive = activeInHierarchy;
            m_activeSelf = value;
            if (value && !wasActive && activeInHierarchy)
                AwakeHierarchy();
            else if (!value && wasActive)
                DeactivateHierarchy();
        }

        // ---- Components ----

        private void Attach(Component c)
        {
            c.m_gameObject = this;
            c.MarkAlive();
            m_components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the required components first, then Awake and OnEnable run inside the call (on an active object).</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
                throw new ArgumentException("AddComponent: " + componentType + " is not a component type that can be added");
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_required != null && GetComponent(req.m_required) == null)
                    AddComponent(req.m_required);

            var c = (Component)Activate(componentType);
            Attach(c);
            if (m_inScene && activeInHierarchy && c is MonoBehaviour mb)
                mb.Wake();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (c is T found && c.IsAlive)
                    return found;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && c.IsAlive)
                    return c;
            return null;
        }

        public T[] GetComponents<T>() => m_components.Where(c => c.IsAlive).OfType<T>().ToArray();

        public Component[] GetComponents(Type type) => m_components.Where(c => c.IsAlive && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transform)
                child.gameObject.CollectInChildren(found, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default(T);
        }

        // ---- Finding and making ----

        /// <summary>The first active scene object with the name; "a/b" looks for child b under a root a.</summary>
        public static GameObject Find(string name)
        {
            int slash = name.IndexOf('/');
            foreach (GameObject go in SceneObjects())
            {
                if (!go.IsAlive || !go.activeInHierarchy)
                    continue;
                if (slash < 0 && go.name == name)
                    return go;
                if (slash >= 0 && go.transform.parent == null && go.name == name.Substring(0, slash))
                {
                    Transform found = go.transform.Find(name.Substring(slash + 1));
                    if (found != null && found.gameObject.activeInHierarchy)
                        return found.gameObject;
                }
            }
            return null;
        }

        /// <summary>A named object with a MeshFilter, a MeshRenderer and the primitive's collider (the mesh itself is not built).</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            switch (type)
            {
                case PrimitiveType.Cube:
                    go.AddComponent<BoxCollider>();
                    break;
                case PrimitiveType.Sphere:
                    go.AddComponent<SphereCollider>();
                    break;
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder:
                    go.AddComponent<CapsuleCollider>();
                    break;
                default:
                    go.AddComponent<MeshCollider>();
                    break;
            }
            return go;
        }

        // ---- Life cycle ----

        /// <summary>Awake (once) and OnEnable for the behaviours of this now active object and its active children.</summary>
        internal void AwakeHierarchy()
        {
            if (!m_inScene || !activeInHierarchy)
                return;
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour mb && mb.IsAlive)
                    mb.Wake();
            foreach (Transform child in transform)
                child.gameObject.AwakeHierarchy();
        }

        private void DeactivateHierarchy()
        {
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour mb && mb.IsAlive)
                    mb.Sleep();
            foreach (Transform child in transform)
                if (child.gameObject.m_activeSelf)
                    child.gameObject.DeactivateHierarchy();
        }

        internal override void DestroyNow()
        {
            if (!IsAlive)
                return;
            foreach (Transform child in transform)
                child.gameObject.DestroyNow();
            foreach (Component c in m_components.ToArray())
                if (c.IsAlive && !(c is Transform))
                    c.DestroyNow();
            m_transform.SetParent(null, true);
            base.DestroyNow();
            m_transform.m_destroyed = true;
            lock (s_scene)
                s_scene.Remove(this);
            m_inScene = false;
        }

        internal void RemoveComponent(Component c)
        {
            m_components.Remove(c);
        }

        /// <summary>A copy of the object, its components and children (not yet awake, not in any parent).</summary>
        internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneShell(source, map, pairs);
            foreach (var pair in pairs)
                CopyFields(pair.Key, pair.Value, map);
            return clone;
        }

        private static GameObject CloneShell(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var clone = new GameObject(source.name) { layer = source.layer, tag = source.tag, m_activeSelf = source.m_activeSelf };
            map[source] = clone;
            map[source.transform] = clone.transform;
            pairs.Add(new KeyValuePair<Component, Component>(source.transform, clone.transform));
            foreach (Component c in source.m_components)
            {
                if (c is Transform || !c.IsAlive)
                    continue;
                var copy = (Component)Activate(c.GetType());
                clone.Attach(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in source.transform)
            {
                GameObject childClone = CloneShell(child.gameObject, map, pairs);
                childClone.transform.SetParent(clone.transform, false);
            }
            return clone;
        }
    }
}
