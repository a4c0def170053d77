// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>Axis-aligned rectangle given by its x, y corner and its width and height.</summary>
    public partial struct Rect : IEquatable<Rect>
    {
        private float m_x;
        private float m_y;
        private float m_width;
        private float m_height;

        public Rect(float x, float y, float width, float height)
        {
            m_x = x;
            m_y = y;
            m_width = width;
            m_height = height;
        }

        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }

        public float x { get => m_x; set => m_x = value; }
        public float y { get => m_y; set => m_y = value; }
        public float width { get => m_width; set => m_width = value; }
        public float height { get => m_height; set => m_height = value; }

        public Vector2 position { get => new Vector2(m_x, m_y); set { m_x = value.x; m_y = value.y; } }
        public Vector2 size { get => new Vector2(m_width, m_height); set { m_width = value.x; m_height = value.y; } }
        public Vector2 center => new Vector2(m_x + m_width / 2f, m_y + m_height / 2f);

        /// <summary>
        /// Unlike Unity, where xMin is x and xMax is x + width, these order the two, so a negative
        /// width or height still gives xMin ≤ xMax and Contains accepts points inside it; Unity's
        /// are also settable.
        /// </summary>
        public float xMin => Math.Min(m_x, m_x + m_width);
        public float xMax => Math.Max(m_x, m_x + m_width);
        public float yMin => Math.Min(m_y, m_y + m_height);
        public float yMax => Math.Max(m_y, m_y + m_height);

        /// <summary>True when the point lies inside; the max edges are excluded.</summary>
        public bool Contains(Vector2 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        public bool Contains(Vector3 point) => Contains((Vector2)point);

        public static bool operator ==(Rect lhs, Rect rhs) => lhs.Equals(rhs);
        public static bool operator !=(Rect lhs, Rect rhs) => !lhs.Equals(rhs);

        public bool Equals(Rect other) => m_x.Equals(other.m_x) && m_y.Equals(other.m_y) &&
                                          m_width.Equals(other.m_width) && m_height.Equals(other.m_height);
        public override bool Equals(object other) => other is Rect r && Equals(r);
        public override int GetHashCode() => unchecked(((m_x.GetHashCode() * 397 ^ m_y.GetHashCode()) * 397 ^ m_width.GetHashCode()) * 397 ^ m_height.GetHashCode());

        public override string ToString() => string.Format(CultureInfo.InvariantCulture,
            "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_x, m_y, m_width, m_height);
    }
}
