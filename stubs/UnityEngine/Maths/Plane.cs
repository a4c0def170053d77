// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
namespace UnityEngine
{
    /// <summary>Plane of points p with Dot(normal, p) + distance = 0; the normal is kept normalised.</summary>
    public partial struct Plane
    {
        private Vector3 m_normal;
        private float m_distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            m_normal = inNormal.normalized;
            m_distance = -Vector3.Dot(m_normal, inPoint);
        }

        public Plane(Vector3 inNormal, float d)
        {
            m_normal = inNormal.normalized;
            m_distance = d;
        }

        public Vector3 normal { get => m_normal; set => m_normal = value; }
        public float distance { get => m_distance; set => m_distance = value; }

        /// <summary>Signed distance, positive on the side the normal points to.</summary>
        public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(m_normal, point) + m_distance;
    }
}
