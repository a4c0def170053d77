// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public enum PrimitiveType
    {
        Sphere = 0,
        Capsule = 1,
        Cylinder = 2,
        Cube = 3,
        Plane = 4,
        Quad = 5
    }

    /// <summary>
    /// Base of every engine object. As in Unity, an object counts as null (== null, implicit bool false)
    /// once destroyed, and also when it was made with `new` for a type Unity only makes itself
    /// (components, AudioClip): such types call the protected Object(false) constructor and the code
    /// that makes them "for real" (AddComponent, AudioClip.Create...) calls MarkAlive().
    /// `??` and `is null` see only the C# reference, as in Unity.
    /// </summary>
    public partial class Object
    {
        private static int s_nextId;

        [NonSerialized] private int m_id;
        [NonSerialized] private bool m_native;
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] private string m_name = "";

        public Object() : this(true)
        {
        }

        /// <summary>native false: made by `new` for a type Unity only creates itself; null until MarkAlive().</summary>
        protected Object(bool native)
        {
            m_id = System.Threading.Interlocked.Increment(ref s_nextId);
            m_native = native;
        }

        /// <summary>Marks an object made through Object(false) as a live engine object.</summary>
        internal void MarkAlive()
        {
            m_native = true;
        }

        internal bool IsAlive => m_native && !m_destroyed;

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName() => m_name;

        internal virtual void SetName(string value) => m_name = value ?? "";

        [NonSerialized] private HideFlags m_hideFlags;

        public HideFlags hideFlags
        {
            get => m_hideFlags;
            set => m_hideFlags = value;
        }

        public int GetInstanceID() => m_id;

        public override int GetHashCode() => m_id;

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
                return false;
            return this == (Object)other;
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        private static bool IsNull(Object o) => (object)o == null || !o.IsAlive;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        // ---- Destroying ----

        /// <summary>As in Unity the object goes at the end of the current frame (FrameDriver.Frame), or after t seconds.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj))
                return;
            FrameDriver.ScheduleDestroy(obj, t);
        }

        public static void DestroyObject(Object obj, float t = 0f) => Destroy(obj, t);

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (IsNull(obj))
                return;
            obj.DestroyNow();
        }

        /// <summary>Destroys at once: GameObjects take their components and children with them.</summary>
        internal virtual void DestroyNow()
        {
            m_destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // There are no scene loads in the stand-in, so everything already survives.
        }

        // ---- Instantiating ----

        public static Object Instantiate(Object original)
        {
            return CloneObject(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return CloneObject(original, parent, instantiateInWorldSpace, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return CloneObject(original, null, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return CloneObject(original, parent, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
            => (T)Instantiate((Object)original, parent, worldPositionStays);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Instantiate((Object)original, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Instantiate((Object)original, position, rotation, parent);

        private static Object CloneObject(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");

            GameObject sourceGo = (original as GameObject) ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                // An asset (material, texture, scriptable object...): a copy of its fields.
                Object copy = (Object)CopyFields(original, Activate(original.GetType()), null);
                copy.m_id = System.Threading.Interlocked.Increment(ref s_nextId);
                copy.m_native = true;
                copy.m_destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            GameObject clone = GameObject.CloneHierarchy(sourceGo, map);
            clone.name = sourceGo.name + "(Clone)";
            Transform t = clone.transform;
            if (position.HasValue)
            {
                t.localPosition = position.Value;
                t.localRotation = rotation.Value;
            }
            if (parent != null)
                t.SetParent(parent, worldPositionStays);
            clone.AwakeHierarchy();
            return map[original];
        }

        /// <summary>A fresh instance, with its field initialisers run when it has a parameterless constructor.</summary>
        internal static object Activate(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
        }

        /// <summary>
        /// Copies the state of one object onto a fresh one of the same type: for the stand-in's own
        /// engine types every field, for game scripts the public (serialised) fields, as Unity does.
        /// References to objects inside the cloned hierarchy point at their clones.
        /// </summary>
        internal static object CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Object).Assembly;
            for (Type type = from.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                bool engineType = type.Assembly == engine;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly)
                        continue;
                    if (!engineType && !f.IsPublic)
                        continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
            return to;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map != null && map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                if (map != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    for (int i = 0; i < copy.Length; i++)
                        copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value is IDictionary && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(Dictionary<,>))
                return Activator.CreateInstance(value.GetType(), value);
            return value;
        }
    }
}
