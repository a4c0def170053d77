// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
namespace UnityEngine
{
    /// <summary>Axis-aligned box given by its centre and half-size (extents).</summary>
    public partial struct Bounds
    {
        private Vector3 m_center;
        private Vector3 m_extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_center = center;
            m_extents = size * 0.5f;
        }

        public Vector3 center { get => m_center; set => m_center = value; }
        public Vector3 extents { get => m_extents; set => m_extents = value; }
        public Vector3 size { get => m_extents * 2f; set => m_extents = value * 0.5f; }
        public Vector3 min => m_center - m_extents;
        public Vector3 max => m_center + m_extents;

        public override string ToString() => "Center: " + m_center + ", Extents: " + m_extents;
    }
}
