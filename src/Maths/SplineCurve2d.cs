using System;
using UnityEngine;

namespace SeltaVel.Core.Maths
{
    public static class SplineCurve2d
    {
        /// <summary>
        /// Same piecewise quadratic sampling as SplineCurveDouble, returning a new array of
        /// pointsPerSegment * (count - 2) points; pointsPerSegment is not clamped here.
        /// </summary>
        public static Vector2[] Make(Vector2[] controlPoints, int pointsPerSegment)
        {
            if (controlPoints == null)

                throw new ArgumentNullException("controlPoints", "Control Points arguement was null");



            int count = controlPoints.Length;

            if (count < 3)

                throw new ArgumentException("You need at least 3 control points for the spline", "controlPoints");



            Vector2[] splinePoints = new Vector2[pointsPerSegment * (count - 2)];



            // Vector2 values convert implicitly to Vector3 with z = 0 for the arithmetic, and the
            // result converts back to Vector2, dropping z.
            Vector3 a = new Vector3(0, 0, 0);

            Vector3 b = new Vector3(0, 0, 0);

            Vector3 c = new Vector3(0, 0, 0);



            float t = 0;

            float step = 0;



            for (int i = 0; i < controlPoints.Length - 2; ++i)
            {
                a = 0.5f * (controlPoints[i] + controlPoints[i + 1]);

                b = controlPoints[i + 1];

                c = 0.5f * (controlPoints[i + 1] + controlPoints[i + 2]);



                step = 1.0f / pointsPerSegment;



                //Modifies the last two points, to get better accuracy along these sections.  The reasoning for this is that even with interpolation, we want to have enough points at the end, so that it doesn't look funky.

                if (i == controlPoints.Length - 3)
                {
                    // Last piece includes t = 1; a pointsPerSegment of 1 divides by zero here,
                    // giving an infinite step and an infinite t.
                    step = 1.0f / (pointsPerSegment - 1);
                }




                for (int j = 0; j < pointsPerSegment; ++j)
                {
                    t = j * step;



                    splinePoints[j + i * pointsPerSegment] = ((1f - t) * (1f - t) * a) + 2 * (1f - t) * t * b + t * t * c;
                }
            }


            return splinePoints;
        }
    }
}
