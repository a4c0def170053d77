// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    /// <summary>
    /// Plain body data. Added forces and torques are summed and applied at the next fixed step of the
    /// FrameDriver, which then moves the transform simply: gravity (0,-9.81,0) when useGravity,
    /// linear drag as v *= 1 - drag*dt, torque through inertiaTensor/inertiaTensorRotation,
    /// no collisions. Kinematic and sleeping bodies don't move; adding a force wakes a body.
    /// </summary>
    public sealed partial class Rigidbody : Component
    {
        /// <summary>
        /// In this stub gravity is a fixed value that nothing can change, while Unity reads the
        /// settable Physics.gravity.
        /// </summary>
        private static readonly Vector3 s_gravity = new Vector3(0f, -9.81f, 0f);

        private Vector3 m_force, m_acceleration, m_impulse, m_velocityChange;
        private Vector3 m_torque, m_angularAcceleration, m_angularImpulse, m_angularVelocityChange;
        private bool m_sleeping;

        public Vector3 velocity { get; set; }

        public Vector3 angularVelocity { get; set; }

        public float mass { get; set; } = 1f;

        public float drag { get; set; }

        public float angularDrag { get; set; } = 0.05f;

        public float maxAngularVelocity { get; set; } = 7f;

        public bool useGravity { get; set; } = true;

        public bool isKinematic { get; set; }

        public Vector3 centerOfMass { get; set; }

        public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);

        public Vector3 inertiaTensor { get; set; } = Vector3.one;

        public Quaternion inertiaTensorRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        /// <summary>
        /// This stub moves the transform at once. In Unity, MovePosition takes effect during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => this.position = position;

        public void MoveRotation(Quaternion rot) => rotation = rot;

        /// <summary>
        /// This stub never puts a body to sleep by itself; only Sleep() does that. Unity also puts
        /// slow bodies to sleep on its own, using sleepThreshold.
        /// </summary>
        public void WakeUp() => m_sleeping = false;

        public void Sleep() => m_sleeping = true;

        public bool IsSleeping() => m_sleeping;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            m_sleeping = false;
            switch (mode)
            {
                case ForceMode.Force:
                    m_force += force;
                    break;
                case ForceMode.Acceleration:
                    m_acceleration += force;
                    break;
                case ForceMode.Impulse:
                    m_impulse += force;
                    break;
                default:
                    m_velocityChange += force;
                    break;
            }
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            m_sleeping = false;
            switch (mode)
            {
                case ForceMode.Force:
                    m_torque += torque;
                    break;
                case ForceMode.Acceleration:
                    m_angularAcceleration += torque;
                    break;
                case ForceMode.Impulse:
                    m_angularImpulse += torque;
                    break;
                default:
                    m_angularVelocityChange += torque;
                    break;
            }
        }

        /// <summary>The force at the centre of mass plus the torque (position - worldCenterOfMass) x force.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }

        /// <summary>One fixed step: applies and clears the summed forces, then moves the transform.</summary>
        internal void Step(float dt)
        {
            if (!isKinematic && !m_sleeping)
            {
                float m = mass > 0f ? mass : 1f;
                Vector3 v = velocity + (m_force / m + m_acceleration) * dt + m_impulse / m + m_velocityChange;
                if (useGravity)
                    v += s_gravity * dt;
                velocity = v * Math.Max(0f, 1f - drag * dt);

                Quaternion principal = transform.rotation * inertiaTensorRotation;
                Vector3 local = Quaternion.Inverse(principal) * (m_torque * dt + m_angularImpulse);
                Vector3 inertia = inertiaTensor;
                local = new Vector3(Over(local.x, inertia.x), Over(local.y, inertia.y), Over(local.z, inertia.z));
                Vector3 w = angularVelocity + principal * local + m_angularAcceleration * dt + m_angularVelocityChange;
                w *= Math.Max(0f, 1f - angularDrag * dt);
                if (w.magnitude > maxAngularVelocity)
                    w = w.normalized * maxAngularVelocity;
                angularVelocity = w;

                transform.position += velocity * dt;
                float turn = w.magnitude * dt;
                if (turn > 0f)
                    transform.rotation = Quaternion.AngleAxis(turn * (float)(180.0 / Math.PI), w / w.magnitude) * transform.rotation;
            }
            m_force = m_acceleration = m_impulse = m_velocityChange = Vector3.zero;
            m_torque = m_angularAcceleration = m_angularImpulse = m_angularVelocityChange = Vector3.zero;
        }

        private static float Over(float a, float b) => b == 0f ? 0f : a / b;
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        public PhysicMaterial sharedMaterial { get; set; }

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>World box around the collider's local box (rotation ignored).</summary>
        public Bounds bounds => new Bounds(transform.TransformPoint(LocalCenter), Vector3.Scale(transform.lossyScale, LocalSize));

        internal virtual Vector3 LocalCenter => Vector3.zero;

        internal virtual Vector3 LocalSize => Vector3.zero;
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 LocalCenter => center;

        internal override Vector3 LocalSize => size;
    }

    public partial class SphereCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        internal override Vector3 LocalCenter => center;

        internal override Vector3 LocalSize => Vector3.one * (2f * radius);
    }

    public partial class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        /// <summary>0, 1, 2 = X, Y, Z axis.</summary>
        public int direction { get; set; } = 1;

        internal override Vector3 LocalCenter => center;

        internal override Vector3 LocalSize
        {
            get
            {
                var s = Vector3.one * (2f * radius);
                s[direction] = Math.Max(height, 2f * radius);
                return s;
            }
        }
    }

    public partial class MeshCollider : Collider
    {
        /// <summary>
        /// The collider keeps the base zero centre and size, so in this stub its bounds is a
        /// zero-sized box at the transform position. In Unity the bounds cover the mesh.
        /// </summary>
        public Mesh sharedMesh { get; set; }

        public bool convex { get; set; }
    }

    public partial class PhysicMaterial : Object
    {
        public float dynamicFriction { get; set; } = 0.6f;

        public float staticFriction { get; set; } = 0.6f;

        public float bounciness { get; set; }
    }
}
