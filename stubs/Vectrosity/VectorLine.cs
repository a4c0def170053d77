// Stand-in for Vectrosity (not Vectrosity's code): plain data for what SeltaVel.Core calls.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    /// <summary>Discrete: each pair of points is one segment.</summary>
    public enum LineType
    {
        Discrete
    }

    public enum Joins
    {
        None
    }

    /// <summary>
    /// A discrete line of points with one colour and width per segment. Nothing is drawn: Draw and
    /// Draw3D keep copies of what would be drawn (DrawnPoints3/DrawnPoints2, DrawnColors, DrawnWidths).
    /// </summary>
    public partial class VectorLine
    {
        private readonly List<Color32> _colors = new List<Color32>();
        private readonly List<float> _widths = new List<float>();
        private readonly float _lineWidth;

        public VectorLine(string name, List<Vector3> points, Texture texture, float width, LineType lineType = LineType.Discrete, Joins joins = Joins.None)
        {
            this.name = name;
            _lineWidth = width;
            points3 = points;
        }

        public VectorLine(string name, List<Vector2> points, Texture texture, float width, LineType lineType = LineType.Discrete, Joins joins = Joins.None)
        {
            this.name = name;
            _lineWidth = width;
            points2 = points;
        }

        public string name { get; set; }
        public List<Vector3> points3 { get; set; }
        public List<Vector2> points2 { get; set; }
        public Material material { get; set; }
        public bool active { get; set; } = true;

        private bool Is2D => points2 != null;

        private int SegmentCount => (Is2D ? points2.Count : points3.Count) / 2;

        /// <summary>One colour per segment; a list of another length is refused with an error.</summary>
        public void SetColors(List<Color32> lineColors)
        {
            if (lineColors.Count != SegmentCount)
            {
                Debug.LogError("SetColors on " + name + ": " + lineColors.Count + " colours for " + SegmentCount + " segments");
                return;
            }
            _colors.Clear();
            _colors.AddRange(lineColors);
        }

        /// <summary>One width per segment; a list of another length is refused with an error.</summary>
        public void SetWidths(List<float> lineWidths)
        {
            if (lineWidths.Count != SegmentCount)
            {
                Debug.LogError("SetWidths on " + name + ": " + lineWidths.Count + " widths for " + SegmentCount + " segments");
                return;
            }
            _widths.Clear();
            _widths.AddRange(lineWidths);
        }

        /// <summary>Sets the number of points: grows with zero points, shrinks from the end.</summary>
        public void Resize(int newCount)
        {
            if (Is2D) Fit(points2, newCount, Vector2.zero);
            else Fit(points3, newCount, Vector3.zero);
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

        /// <summary>Draws in world space.</summary>
        public void Draw3D() { Snapshot(true); }

        /// <summary>Draws in screen space.</summary>
        public void Draw() { Snapshot(false); }

        /// <summary>Segments with no colour or width of their own take white and the line's width.</summary>
        private void Snapshot(bool in3D)
        {
            int segments = SegmentCount;
            Fit(_colors, segments, (Color32)Color.white);
            Fit(_widths, segments, _lineWidth);
            DrawnPoints3 = Is2D || !active ? new List<Vector3>() : new List<Vector3>(points3);
            DrawnPoints2 = Is2D && active ? new List<Vector2>(points2) : new List<Vector2>();
            DrawnColors = active ? new List<Color32>(_colors) : new List<Color32>();
            DrawnWidths = active ? new List<float>(_widths) : new List<float>();
            DrawnIn3D = in3D;
        }
    }
}
