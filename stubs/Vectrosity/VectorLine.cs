// Stand-in for Vectrosity (not Vectrosity's code): plain data for what SeltaVel.Core calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vectrosity
{
    /// <summary>Discrete: each pair of points is a segment. Continuous: consecutive points join. Points: dots.</summary>
    public enum LineType
    {
        Continuous = 0,
        Discrete = 1,
        Points = 2
    }

    public enum Joins
    {
        Fill = 0,
        Weld = 1,
        None = 2
    }

    /// <summary>
    /// A line of points with one colour and width per segment. Nothing is drawn: Draw and Draw3D
    /// keep copies of what would be drawn (DrawnPoints3/DrawnPoints2, DrawnColors, DrawnWidths).
    /// </summary>
    public partial class VectorLine
    {
        private readonly List<Color32> _colors = new List<Color32>();
        private readonly List<float> _widths = new List<float>();
        private Color32 _color = Color.white;
        private float _lineWidth;

        public VectorLine(string name, List<Vector3> points, Texture texture, float width, LineType lineType = LineType.Discrete, Joins joins = Joins.None)
            : this(name, texture, width, lineType, joins)
        {
            points3 = points;
        }

        public VectorLine(string name, List<Vector2> points, Texture texture, float width, LineType lineType = LineType.Discrete, Joins joins = Joins.None)
            : this(name, texture, width, lineType, joins)
        {
            points2 = points;
        }

        public VectorLine(string name, List<Vector3> points, float width, LineType lineType = LineType.Discrete, Joins joins = Joins.None)
            : this(name, points, null, width, lineType, joins)
        {
        }

        public VectorLine(string name, List<Vector2> points, float width, LineType lineType = LineType.Discrete, Joins joins = Joins.None)
            : this(name, points, null, width, lineType, joins)
        {
        }

        private VectorLine(string name, Texture texture, float width, LineType lineType, Joins joins)
        {
            this.name = name;
            this.texture = texture;
            _lineWidth = width;
            this.lineType = lineType;
            this.joins = joins;
        }

        public string name { get; set; }
        public List<Vector3> points3 { get; set; }
        public List<Vector2> points2 { get; set; }
        public bool is2D => points2 != null;
        public Texture texture { get; set; }
        public Material material { get; set; }
        public LineType lineType { get; set; }
        public Joins joins { get; set; }
        public bool active { get; set; } = true;
        public int drawStart { get; set; }
        public int drawEnd { get; set; }

        /// <summary>Setting it recolours every segment.</summary>
        public Color32 color
        {
            get => _color;
            set => SetColor(value);
        }

        /// <summary>Setting it gives every segment that width.</summary>
        public float lineWidth
        {
            get => _lineWidth;
            set => SetWidth(value);
        }

        public int pointCount => is2D ? points2.Count : points3.Count;

        public int GetSegmentNumber()
        {
            switch (lineType)
            {
                case LineType.Discrete: return pointCount / 2;
                case LineType.Continuous: return Mathf.Max(0, pointCount - 1);
                default: return pointCount;
            }
        }

        public void SetColor(Color32 color)
        {
            _color = color;
            _colors.Clear();
            _colors.AddRange(Enumerable.Repeat(color, GetSegmentNumber()));
        }

        /// <summary>One colour per segment; a list of another length is refused with an error.</summary>
        public void SetColors(List<Color32> lineColors)
        {
            if (lineColors.Count != GetSegmentNumber())
            {
                Debug.LogError("VectorLine.SetColors: Length of color list for \"" + name + "\" must be same as segment count");
                return;
            }
            _colors.Clear();
            _colors.AddRange(lineColors);
        }

        public void SetWidth(float width)
        {
            _lineWidth = width;
            _widths.Clear();
            _widths.AddRange(Enumerable.Repeat(width, GetSegmentNumber()));
        }

        /// <summary>One width per segment; a list of another length is refused with an error.</summary>
        public void SetWidths(List<float> lineWidths)
        {
            if (lineWidths.Count != GetSegmentNumber())
            {
                Debug.LogError("VectorLine.SetWidths: Length of width list for \"" + name + "\" must be same as segment count");
                return;
            }
            _widths.Clear();
            _widths.AddRange(lineWidths);
        }

        /// <summary>Sets the number of points: grows with zero points, shrinks from the end.</summary>
        public void Resize(int newCount)
        {
            if (is2D) Fit(points2, newCount, Vector2.zero);
            else Fit(points3, newCount, Vector3.zero);
            drawEnd = newCount > 0 ? newCount - 1 : 0;
        }

        private static void Fit<T>(List<T> list, int count, T pad)
        {
            if (list.Count > count) list.RemoveRange(count, list.Count - count);
            while (list.Count < count) list.Add(pad);
        }

        public List<Vector3> DrawnPoints3 { get; private set; } = new List<Vector3>();
        public List<Vector2> DrawnPoints2 { get; private set; } = new List<Vector2>();
        public List<Color32> DrawnColors { get; private set; } = new List<Color32>();
        public List<float> DrawnWidths { get; private set; } = new List<float>();
        public bool DrawnIn3D { get; private set; }
        public int DrawCount { get; private set; }

        /// <summary>Draws in world space.</summary>
        public void Draw3D() { Snapshot(true); }

        /// <summary>Draws in screen space (3D points are projected by the camera in Vectrosity).</summary>
        public void Draw() { Snapshot(false); }

        /// <summary>Segments with no colour or width of their own take the line's colour and width.</summary>
        private void Snapshot(bool in3D)
        {
            int segments = GetSegmentNumber();
            Fit(_colors, segments, _color);
            Fit(_widths, segments, _lineWidth);
            DrawnPoints3 = is2D ? new List<Vector3>() : new List<Vector3>(points3);
            DrawnPoints2 = is2D ? new List<Vector2>(points2) : new List<Vector2>();
            DrawnColors = active ? new List<Color32>(_colors) : new List<Color32>();
            DrawnWidths = active ? new List<float>(_widths) : new List<float>();
            if (!active)
            {
                DrawnPoints3.Clear();
                DrawnPoints2.Clear();
            }
            DrawnIn3D = in3D;
            DrawCount++;
        }

        public static void Destroy(ref VectorLine line)
        {
            line = null;
        }
    }
}
