using UnityEngine;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Intersections
{
    public static class PointLineIntersections
    {
        public static float DistancePointLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
        {
            return Vector3.Magnitude(ProjectPointLine(point, lineStart, lineEnd) - point);
        }

        public static Vector3 ProjectPointLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
        {
            var rhs = point - lineStart;
            var line = lineEnd - lineStart;
            var magnitude = line.magnitude;
            var lhs = line;
            // For a segment this short, the clamp range is about zero, so the result is about
            // lineStart.
            if (magnitude > 1E-06f)
            {
                lhs /= magnitude;
            }
            // Clamping keeps the result on the segment. With start (0,0,0), end (10,0,0) and point
            // (15,3,0), the dot of 15 becomes 10, giving (10,0,0) at a distance of about 5.83.
            var along = Mathf.Clamp(Vector3.Dot(lhs, rhs), 0f, magnitude);
            return lineStart + (lhs*along);
        }


        //using vector maths, find the closest point on a line
        public static Vector3 ClosestPointOnLine(Vector3 A, Vector3 B, Vector3 C)
        {
            //1/ first offset the line to remove the line orientation

            Vector3 AC;


            Vector3 AB = B - A; //direction

            var ABNormalized = AB.normalized;

            //2/ project the point onto the line
            AC = C - A;

            //3/ Now the orientation has been removed, we can add it back on
            var D = Vector3.Dot(ABNormalized, AC) * ABNormalized + A;
            return D;
        }



		public static bool DistanceFromLineSegmentWeAreOn(Vector3d a, Vector3d b, Vector3d p, out double distance, out Vector3d closestPointOnLine, out double magOfLine, out double dot)
		{
			var ap = p - a;
			var ab = b - a;

			magOfLine = ab.magnitude;

			ab /= magOfLine;

			dot = Vector3d.Dot(ab, ap);

			// Past b the closest point is b: with a (0,0,0), b (4,0,0) and p (6,2,0) that is
			// (4,0,0) at distance 2.83. A point behind a returns false with distance -1.
			if (dot > 0 || p == a)
			{
				closestPointOnLine = System.Math.Min(dot, magOfLine) * ab + a;

				distance = (closestPointOnLine - p).magnitude;

				return true;
			}

			distance = -1;
			closestPointOnLine = Vector3d.Zero;
			return false;
		}
    }
}
