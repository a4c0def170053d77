/*
 * Builds a chain of quadratic Bezier segments, one per three consecutive control points, into a
 * preallocated SplinePoints array. Each segment runs from the midpoint of points i and i+1 to the
 * midpoint of i+1 and i+2, with point i+1 as its middle control. Fill ControlPoints first, then
 * call CreateSplineCurve, which overwrites SplinePoints in place.
 */
using System;
using SeltaVel.Core.Types;
  
namespace SeltaVel.Core.Maths
{
    public class SplineCurveDouble
    {
        public readonly Vector3d[] ControlPoints = new Vector3d[6];

        readonly int _controlPointCount;
        readonly int _pointsPerSegment;

        public readonly Vector3d[] SplinePoints;
        
        public SplineCurveDouble(Vector3d[] controlPoints, int pointsPerSegment)
        {
            if(controlPoints == null)
                throw new ArgumentNullException("controlPoints", "Control Points argument was null");

            _controlPointCount = controlPoints.Length;
            // Fewer than two points per segment is raised to two.
            if(pointsPerSegment > 2)
                _pointsPerSegment = pointsPerSegment;
            else
                _pointsPerSegment = 2;

            // Keeps the caller's array reference, so later edits by the caller show up in the next
            // CreateSplineCurve.
            ControlPoints = controlPoints;

            // There are n-2 segments, each holding pointsPerSegment points; for example, 5 control
            // points with 4 per segment gives 12.
            SplinePoints = new Vector3d[_pointsPerSegment * (_controlPointCount - 2)];


            if (_controlPointCount < 3)
                throw new ArgumentException("You need at least 3 control points for the spline", "controlPoints");
        }
        public SplineCurveDouble(int controlPointCount, int pointsPerSegment)
        {
            _controlPointCount = controlPointCount;
            if (pointsPerSegment > 2)
                _pointsPerSegment = pointsPerSegment;
            else
                _pointsPerSegment = 2;

            ControlPoints = new Vector3d[_controlPointCount];
            SplinePoints = new Vector3d[_pointsPerSegment * (_controlPointCount - 2)];


            if (_controlPointCount < 3)
                throw new ArgumentException("You need at least 3 control points for the spline", "controlPointCount");
        }



        public void CreateSplineCurve()
        {
            if (_controlPointCount < 3)
                return;

            Vector3d a = new Vector3d(0, 0, 0);
            Vector3d b = new Vector3d(0, 0, 0);
            Vector3d c = new Vector3d(0, 0, 0);

            float t = 0;
            float step = 0;

            for (int i = 0; i < ControlPoints.Length - 2; ++i)
            {
                a = 0.5f * (ControlPoints[i] + ControlPoints[i + 1]);
                b = ControlPoints[i + 1];
                c = 0.5f * (ControlPoints[i + 1] + ControlPoints[i + 2]);

                step = 1.0f / _pointsPerSegment;

                //Modifies the last two points, to get better accuracy along these sections.  The reasoning for this is that even with interpolation, we want to have enough points at the end, so that it doesn't look funky.
                if (i == ControlPoints.Length - 3)
                {
                    // Only the last segment steps so that t reaches 1 and the curve ends on the
                    // final midpoint. With 4 points, earlier segments use t = 0, 0.25, 0.5, 0.75
                    // and the last uses 0, 1/3, 2/3, 1.
                    step = 1.0f / (_pointsPerSegment - 1);
                }


                for (int j = 0; j < _pointsPerSegment; ++j)
                {
                    // t and step are float, so the parameter has float precision even though the
                    // points are doubles.
                    t = j * step;

                    SplinePoints[j + (i * _pointsPerSegment)] = ((1f - t) * (1f - t) * a) + 2 * (1f - t) * t * b + t * t * c;
                }
            }
        }
    }
}
