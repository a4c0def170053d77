// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    /// <summary>
    /// Local position, rotation and scale under a parent; world values are worked out through the
    /// parent chain with Unity's conventions (world = parent * T * R * S).
    /// </summary>
    public partial class Transform : Component, IEnumerable
    {
        private Vector3 m_localPosition = Vector3.zero;
        private Quaternion m_localRotation = Quaternion.identity;
        private Vector3 m_localScale = Vector3.one;
        [NonSerialized] private Transform m_parent;
        [NonSerialized] private readonly List<Transform> m_children = new List<Transform>();

        internal Transform()
        {
        }

        public bool hasChanged { get; set; } = true;

        // ---- Hierarchy ----

        public Transform parent
        {
            get => m_parent;
            set => SetParent(value, true);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>worldPositionStays keeps the world position, rotation and (roughly) scale; otherwise the local values are kept.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent)
                return;
            for (Transform t = p; t != null; t = t.m_parent)
                if (t == this)
                    return; // a transform can't become its own descendant
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            m_parent?.m_children.Remove(this);
            m_parent = (object)p != null && p.IsAlive ? p : null;
            m_parent?.m_children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = m_parent != null ? m_parent.lossyScale : Vector3.one;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            hasChanged = true;
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null)
                    t = t.m_parent;
                return t;
            }
        }

        public int childCount => m_children.Count;

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here; Unity throws a
        /// UnityException.
        /// </summary>
        public Transform GetChild(int index) => m_children[index];

        /// <summary>The direct child with the name; "a/b" walks down through the children.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                Transform next = null;
                foreach (Transform child in current.m_children)
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                if (next == null)
                    return null;
                current = next;
            }
            return current;
        }

        public void DetachChildren()
        {
            foreach (Transform child in m_children.ToArray())
                child.SetParent(null, true);
        }

        /// <summary>Loops over a snapshot of the direct children.</summary>
        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();

        // ---- Local values ----

        public Vector3 localPosition
        {
            get => m_localPosition;
            set
            {
                m_localPosition = value;
                hasChanged = true;
            }
        }

        public Quaternion localRotation
        {
            get => m_localRotation;
            set
            {
                m_localRotation = value;
                hasChanged = true;
            }
        }

        public Vector3 localScale
        {
            get => m_localScale;
            set
            {
                m_localScale = value;
                hasChanged = true;
            }
        }

        public Vector3 localEulerAngles
        {
            get => m_localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        // ---- World values ----

        public Vector3 position
        {
            get => m_parent != null ? m_parent.TransformPoint(m_localPosition) : m_localPosition;
            set => localPosition = m_parent != null ? m_parent.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => m_parent != null ? m_parent.rotation * m_localRotation : m_localRotation;
            set => localRotation = m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        /// <summary>The world scale when no rotated parent skews it, as in Unity.</summary>
        public Vector3 lossyScale => m_parent != null ? Vector3.Scale(m_parent.lossyScale, m_localScale) : m_localScale;

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        /// <summary>
        /// Read-only here, as is up; Unity's right and up can also be set.
        /// </summary>
        public Vector3 right => rotation * Vector3.right;

        public Vector3 up => rotation * Vector3.up;

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
                return m_parent != null ? m_parent.localToWorldMatrix * local : local;
            }
        }

        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        // ---- Conversions ----

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent != null ? m_parent.TransformPoint(inParent) : inParent;
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = m_parent != null ? m_parent.InverseTransformPoint(p) : p;
            Vector3 v = Quaternion.Inverse(m_localRotation) * (inParent - m_localPosition);
            return new Vector3(Divide(v.x, m_localScale.x), Divide(v.y, m_localScale.y), Divide(v.z, m_localScale.z));
        }

        /// <summary>Rotation only: the length is kept.</summary>
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        /// <summary>Rotation and scale, no position.</summary>
        public Vector3 TransformVector(Vector3 vector)
        {
            Vector3 inParent = m_localRotation * Vector3.Scale(m_localScale, vector);
            return m_parent != null ? m_parent.TransformVector(inParent) : inParent;
        }

        private static float Divide(float a, float b) => b == 0f ? 0f : a / b;

        // ---- Moving ----

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion turn = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
                localRotation = m_localRotation * turn;
            else
                rotation = turn * rotation;
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self)
                localRotation = m_localRotation * turn;
            else
                rotation = turn * rotation;
        }

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction != Vector3.zero)
                rotation = Quaternion.LookRotation(direction, worldUp);
        }

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);

        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
    }
}
