// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;

namespace UnityEngine
{
    /// <summary>Made only by GameObject.AddComponent (or a clone); one made with `new` counts as null.</summary>
    public partial class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;

        public Component() : base(false)
        {
        }

        public GameObject gameObject => m_gameObject;

        public Transform transform => m_gameObject?.transform;

        internal override string GetName() => m_gameObject != null ? m_gameObject.name : base.GetName();

        internal override void SetName(string value)
        {
            if (m_gameObject != null)
                m_gameObject.name = value;
            else
                base.SetName(value);
        }

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public Component[] GetComponents(Type type) => gameObject.GetComponents(type);

        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        /// <summary>Destroying a component takes it off its GameObject (the Transform goes only with the GameObject).</summary>
        internal override void DestroyNow()
        {
            // Destroying a Transform destroys its whole GameObject here, unlike Unity, which
            // refuses to destroy a Transform and logs an error.
            if (this is Transform)
            {
                m_gameObject?.DestroyNow();
                return;
            }
            base.DestroyNow();
            m_gameObject?.RemoveComponent(this);
        }
    }

    public partial class Behaviour : Component
    {
        [NonSerialized] private bool m_enabled = true;

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (value == m_enabled)
                    return;
                m_enabled = value;
                if (this is MonoBehaviour mb)
                    mb.EnabledChanged();
            }
        }
    }

    /// <summary>ScriptableObject.CreateInstance, or `new`: both give a live object here.</summary>
    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activate(type);
            so.MarkAlive();
            MonoBehaviour.SendMessageTo(so, "Awake");
            MonoBehaviour.SendMessageTo(so, "OnEnable");
            return so;
        }
    }

    public sealed partial class MissingComponentException : SystemException
    {
        public MissingComponentException()
        {
        }

        public MissingComponentException(string message) : base(message)
        {
        }

        public MissingComponentException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
