/*
 * Samples a smooth curve through a chain of control points as a series of quadratic Bézier
 * segments and can copy the samples into a Unity LineRenderer. Each segment runs from the midpoint
 * of one pair of neighbouring points to the midpoint of the next pair, with the shared middle
 * point as its control. Call CreateSplineCurve after setting ControlPoints, then
 * UpdateLineRenderer to display the filled SplinePoints.
 */
using UnityEngine;

namespace SeltaVel.Core.Maths
{
    public class SplineCurve
    {
        private readonly int _controlPointCount;

        private readonly int _pointsPerSegment;

        public readonly Vector3[] ControlPoints = new Vector3[6];

        public readonly Vector3[] SplinePoints;

        public SplineCurve(Vector3[] controlPoints, int pointsPerSegment)
        {
            if (controlPoints == null) throw new System.ArgumentNullException("controlPoints", "Control Points arguement was null");

            this._controlPointCount = controlPoints.Length;
            // Values of 2 or less become 2, which keeps the last segment's 1/(n-1) step from
            // dividing by zero.
            if (pointsPerSegment > 2) this._pointsPerSegment = pointsPerSegment;
            else this._pointsPerSegment = 2;
            this.ControlPoints = controlPoints;
            // One block per segment: for example, 5 control points at 4 points per segment give 3
            // segments and 12 samples.
            this.SplinePoints = new Vector3[this._pointsPerSegment * (this._controlPointCount - 2)];

            if (this._controlPointCount < 3) throw new System.ArgumentException("You need at least 3 control points for the spline", "controlPoints");
        }

        public SplineCurve(int controlPointCount, int pointsPerSegment)
        {
            this._controlPointCount = controlPointCount;
            if (pointsPerSegment > 2) this._pointsPerSegment = pointsPerSegment;
            else this._pointsPerSegment = 2;

            this.ControlPoints = new Vector3[this._controlPointCount];
            this.SplinePoints = new Vector3[this._pointsPerSegment * (this._controlPointCount - 2)];

            if (this._controlPointCount < 3) throw new System.ArgumentException("You need at least 3 control points for the spline", "controlPointCount");
        }

        public void UpdateLineRenderer(LineRenderer lineRenderer)
        {
            if (lineRenderer)
            {
                // Resizing only on a length change leaves the renderer untouched when the count
                // already matches.
                if (lineRenderer.positionCount != this.SplinePoints.Length) lineRenderer.positionCount = this.SplinePoints.Length;
                lineRenderer.SetPositions(this.SplinePoints);
            }
        }

        public void CreateSplineCurve()
        {
            if (this._controlPointCount < 3)
                return;

            Vector3 start = default;
            Vector3 control = default;
            Vector3 end = default;
            float t = 0f;
            float step = 0f;

            for (int i = 0; i < this.ControlPoints.Length - 2; i++)
            {
                // Neighbouring segments meet at shared midpoints, so the curve joins smoothly but
                // does not reach the first or last control point.
                start = 0.5f * (this.ControlPoints[i] + this.ControlPoints[i + 1]);
                control = this.ControlPoints[i + 1];
                end = 0.5f * (this.ControlPoints[i + 1] + this.ControlPoints[i + 2]);
                step = 1f / this._pointsPerSegment;
                
                // Only the final segment spreads its samples to reach t = 1: with 4 points,
                // earlier segments use t = 0, 0.25, 0.5, 0.75, and the last uses t = 0, 1/3, 2/3,
                // 1.
                if (i == this.ControlPoints.Length - 3) step = 1f / (this._pointsPerSegment - 1f);
                for (int j = 0; j < this._pointsPerSegment; j++)
                {
                    t = j * step;
                    this.SplinePoints[j + i * this._pointsPerSegment] = (1f - t) * (1f - t) * start + 2f * (1f - t) * t * control + t * t * end;
                }
            }
        }
    }
}
