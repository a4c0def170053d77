using System.Linq;
using SeltaVel;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;

using System;
using UnityEngine;
using SeltaVel.Core.Units;
using SeltaVel.Core.DataSources.Scales;

namespace SeltaVel.Core.Maths
{
	/// <summary>
	/// Scalar, matrix and frame helpers. None of them checks for NaN input unless stated.
	/// </summary>
	public static class EoMaths
	{


		// Simple function for drifting in a normal distribution
		public static double DriftInANormalDistribution(double startingPoint, double maximumDrift, double stdOfDistribution)
		{
			// Generate the bracket
			int numberOfBins = 10;
			double[] Xs = new LinScale(startingPoint - maximumDrift, startingPoint + maximumDrift, numberOfBins).Xs;
			// The weights are normalised to sum to 1. The loop then returns the first bin whose
			// running sum reaches the uniform draw.
			double[] Ys = Xs.Select(t => EoMaths.NormalLikelihood(t,startingPoint,stdOfDistribution)).ToArray();
			double totalProbability = Ys.Sum();
			Ys = Ys.Select(t => t / totalProbability).ToArray();

			// Place us somewhere on the bracket
			double uniform = SimpleRNG.GetUniform(0d, 1d);

			// Find out where
			double totalSum = 0;

			for (int i = 0; i < numberOfBins; i++)
			{
				totalSum += Ys[i];
				if (totalSum >= uniform)
				{
					return Xs[i];
				}
			}

			// This is reached only if rounding leaves the running total below the draw.
			throw new ArithmeticException("Shouldn't be here");
		}


		// An angle -180to180 to that -360 to 360 but opposite way around
		// E.G. if you want to rotate by 320 degrees CCW, that's the same as rotating 40 degrees CW (because 40 + 320) = 360
		// So doing this to 320 gives -40
		// E.G. if you want to rotate by 350 degrees CCW, that's the same as rotating 10 degrees CW
		// So doing this to 350 gives -10
		public static double FixRotation180To180(double x)
		{
			// Only one 360 shift is applied, so the result falls in [-180, 180] only for inputs in
			// [-540, 540].
			if (x > 180)
			{
				x -= 360;
			}
			else if (x < -180)
			{
				x += 360;
			}

			return x;
		}

		/// <summary>
		/// https://stackoverflow.com/a/27229134
		/// Good fit betwen [0, 4.19]
		/// </summary>
		/// <param name="xIn"></param>
		/// <returns></returns>
		public static double ErrorFunctionApprox(double xIn)
		{
			// Worked on |x| and mirrored afterwards. At x = 0 the polynomial is 1, so the result
			// is 0.
			double x = Math.Abs(xIn);
			double a1 = 0.278393;
			double a2 = 0.230389;
			double a3 = 0.000972;
			double a4 = 0.078108;

			double value;

			// Max error is claimed to be 0.0025
			value = 1 - 1 / Math.Pow(1 + a1 * x + a2 * x * x + a3 * x * x * x + a4 * x * x * x * x, 4);

			// erf(-x) = -erf(x)
			if (xIn < 0)
			{
				return -value;
			}
			else
			{
				return value;
			}
		}

		// Linear interpolate y1 given x1 and x0 and vice versa
		public static double LinearInterpolate(double x0, double x1, double y0, double y1, double val)
		{
			// Extrapolates outside [x0, x1]. x0 == x1 divides by zero. For example, (0, 10, 100,
			// 200, 5) gives 150.
			return (val - x0) * (y1 - y0) / (x1 - x0) + y0;
		}

		public static float[] GetImageDownRight(float[,] twoDImage)
		{
			var width = twoDImage.GetLength(0);
			var height = twoDImage.GetLength(1);
			var points = width * height;

			// Return 1d array of image flipped
			// Width is x distance, height is y disance


			float[] output = new float[points];

			for (int i = 0; i < points; i++)
			{
				// The second index runs from its last value down to 0 within each first index. For
				// example, with a 2×3 image the order is [0,2], [0,1], [0,0], [1,2], and so on.
				int xPixelPos = i % height;
				int yPixelPos = (int)Math.Floor((double)i / height);

				output[i] = twoDImage[yPixelPos, height - 1 - xPixelPos];
			}

			return output;
		}

		public static double Lerp(double a, double b, double k)
		{
			return a + (b - a) * k;
		}

		/// <summary>
		/// Grab image from top left as an array 
		/// </summary>
		/// <param name="twoDImage"></param>
		/// <returns></returns>
		public static float[] GetImageRightUp(float[,] twoDImage)
		{
			var width = twoDImage.GetLength(0);
			var height = twoDImage.GetLength(1);
			var points = width * height;
			float[] output = new float[points];

			for (int i = 0; i < points; i++)
			{
				// The first index varies fastest. For example, with a 2×3 image the order is
				// [0,0], [1,0], [0,1], [1,1], and so on.
				int xPixelPos = i % width;
				int yPixelPos = (int)Math.Floor((double)i / width);

				output[i] = twoDImage[xPixelPos, yPixelPos];
			}

			return output;
		}

		public static Angle GetSignedAngle(Vector3d A, Vector3d B, Vector3d normal)
		{

			// The magnitudes of A and B cancel in atan2. The result lies in (-π, π] and is
			// positive when A×B points along the normal.
			double res = Math.Atan2(Vector3d.Dot(normal, Vector3d.Cross(A, B)), Vector3d.Dot(A, B));
			return new Angle(res, AngleUnit.Rad);
		}

        /// <summary>
        /// For example, at x = mu with sigma 1 this gives 0.3989.
        /// </summary>
        public static double NormalLikelihood(double x, double mu, double sigma)
        {
			double a = 1.0 / Math.Sqrt(2 * sigma * sigma * Math.PI);
			double a2 = -Math.Pow(x - mu, 2);
			double a3 = 2 * sigma * sigma;

            return  a * Math.Exp(a2 / a3);
        }

		// https://en.wikipedia.org/wiki/Sinc_function
		public static double Sinc(double x)
		{
			if (double.IsNaN(x)) { throw new ArithmeticException("Sinc of nan is not supported"); }
			// Handles the 0/0 case. Sinc uses the π-scaled form, so Sinc(0.5) ≈ 0.6366.
			if (x == 0) { return 1; }
			// sin(∞) is NaN, so infinity is mapped to its limit instead.
			if (Double.IsInfinity(x)) { return 0; }
			x = x * Math.PI;
			return Math.Sin(x) / x;
		}

		public static double FeetToMetres(double feet)
		{
			return feet * 0.3048;
		}
		public static double Deg2Rad(double deg)
		{
			return deg / 180 * Math.PI;
		}
		public static double Rad2Deg(double rad)
		{
			return rad * 180 / Math.PI;
		}

		/// <summary>
		/// Enumerable.Max and Min throw InvalidOperationException on an empty array.
		/// </summary>
		public static double Max(params double[] things)
		{
			return things.Max();
		}
		public static double Min(params double[] things)
		{
			return things.Min();
		}
		/// <summary>
		/// An empty array returns 1.
		/// </summary>
		public static double Mul(params double[] things)
		{
			double result = 1;
			for (int i = 0; i < things.Length; i++)
			{
				result *= things[i];
			}
			return result;
		}

		/// <summary>
		/// This is the inverse of RangeToFrequency. For example, 100 cy/rad with a 2 m target and 1
		/// cycle gives 200 m, and back again.
		/// </summary>
		public static Length FrequencyToRange(Frequency f, Length targetDimension, double cycles)
		{

			// We know the target length subtends an angle f radians every second
			// We need to work out what c is such that it also subtends f at a distance perpendicular to it

			return new Length(f.CyPerRad * targetDimension.Meters / cycles, LengthUnit.Meters);

		}

		public static Frequency RangeToFrequency(Length r, Length targetDimension, double cycles)
		{

			/* how we do it
            * 
            * We want to find a frequency that makes us subtend cycles per second when at a range r
            */

			// We want to find an f such that the length subtends cycles revoultions per second

			return new Frequency(r.Meters / targetDimension.Meters * cycles, FrequencyUnit.CyPerRad);
		}



		// Round to 3 decimal places
		public static double R3(double d)
		{
			// Math.Round rounds midpoints to even, so R0(2.5) is 2 and R0(3.5) is 4.
			return Math.Round(d * 1000) / 1000;
		}
		// Round to 2 decimal places
		public static double R2(double d)
		{
			return Math.Round(d * 100) / 100;
		}
		// Round to 1 decimal place
		public static double R1(double d)
		{
			return Math.Round(d * 10) / 10;
		}
		// Round to 4 decimal place
		public static double R4(double d)
		{
			return Math.Round(d * 10000) / 10000;
		}
		// Round to nearest 
		public static double R0(double d)
		{
			return Math.Round(d);
		}

        /// <summary>
        /// Rotates first, then translates. GlobalPointToLocalPoint undoes these steps in reverse
        /// order.
        /// </summary>
        public static Vector3d LocalPointToGlobalPoint(Vector3d localPoint, Quaterniond parentRotation, Vector3d parentGlobalPoint)
        {
            return parentGlobalPoint + parentRotation * localPoint;
        }
    
        public static Vector3d GlobalPointToLocalPoint(Vector3d globalPoint, Quaterniond parentRotation, Vector3d parentGlobalPoint)
        {
            return Quaterniond.Inverse(parentRotation) * (globalPoint - parentGlobalPoint);
        }
        public static Vector3d GlobalDirectionToLocalDirection(Vector3d globalDir, Quaterniond parentRotation)
        {
            
                return Quaterniond.Inverse( parentRotation)*globalDir ;
            
        }

        public static Vector3d LocalDirectionToGlobalDirection(Vector3d localDir, Quaterniond parentRotation)
        {
            
                return parentRotation * localDir;
        }

        /// <summary>
        /// Zero counts as positive and becomes +minimumMagnitude. For example, (-0.2, 0.5) gives
        /// -0.5.
        /// </summary>
        public static double MagnitudeNoLessThan(double ourNumber, double minimumMagnitude)
        {
            if (ourNumber >= 0)
            {
                return Math.Max(ourNumber, minimumMagnitude);
            }
            else
            {
                return -Math.Max(-ourNumber, minimumMagnitude);
            }
        }

        public static Vector2d[] PointsOnACircle(double radius, int points)
        {
            // Points start at (radius, 0) and go counter-clockwise. For example, 4 points sit at
            // 0, 90, 180 and 270 degrees. Zero points gives an empty array.
            double pointSpacing = 360d / points;
            Vector2d[] pointsOnCircle = new Vector2d[points];

            double d = 0d;

            for (int i = 0; i < points; i++)
            {
                pointsOnCircle[i] = new Vector2d(Math.Cos(EoMaths.Deg2Rad(d)) * radius, Math.Sin(EoMaths.Deg2Rad(d)) * radius);
                d += pointSpacing;
            }

            return pointsOnCircle;
        }

        public static double[,] MatrixTranspose(double[,] A)
        {
            int nrA = A.GetLength(0);
            int ncA = A.GetLength(1);

            double[,] res = new double[ncA, nrA];

            for (int ii = 0; ii < ncA; ++ii)
            {
                for (int jj = 0; jj < nrA; ++jj)
                {
                    res[ii, jj] = A[jj, ii];
                }
            }
            return res;
        }

        /// <summary>
        /// The row count of B must be at least the column count of A. The sizes are not checked.
        /// </summary>
        public static double[,] MatrixMultiply(double[,] A, double[,] B)
        {
            int nrA = A.GetLength(0);
            int ncA = A.GetLength(1);
            int ncB = B.GetLength(1);

            double[,] sum = new double[nrA, ncB];

            for (int nr = 0; nr < nrA; ++nr)
            {
                for (int nc = 0; nc < ncB; ++nc)
                {
                    for (int nc2 = 0; nc2 < ncA; ++nc2)
                    {
                        sum[nr, nc] += A[nr, nc2] * B[nc2, nc];
                    }
                }
            }
            return sum;
        }

        public static Vector3d FindIntersectWithGroundPlane(Vector3d p, Vector3d v)
        {
            /* 
             * p + km.v = 0 -> km = -p / v
             * out = p + km.v
             * out.y should equal 0, assuming p.y != 0
             */

            // Find out how many multiples of v we need to add to p to get y = 0
            double km;
            // km may be negative, so the point can lie behind p along v. For example, p = (0,10,0)
            // and v = (1,-2,0) give km = 5 and (5,0,0).
            km = p.y / -v.y;

            Vector3d output = p + v * km;

            // The tolerance allows for rounding in the product.
            if (Math.Abs(output.y) > 0.001f)
            {
                throw new System.ArithmeticException("The ground plane y axis position should be 0");
            }

            return output;
        }

        public static Vector3d FindIntersectWithGroundPlaneAtAltitude(Vector3d p, Vector3d v, double alt)
        {
            /* 
             * p + km.v = alt -> p - alt = -km*v -> km = (p - alt) /-v
             * out = p + km.v
             * out.y should equal alt
             */

            // Find out how many multiples of v we need to add to p to get y = alt
            double km;
            // For example, with p.y = 10, alt = 4 and v.y = -2, km is 3.
            km = (p.y - alt) / -v.y;

            Vector3d output = p + v * km;

            if (Math.Abs(output.y - alt) > 0.001f)
            {
                throw new System.ArithmeticException("The ground plane y axis position should be " + alt);
            }

            return output;
        }

        public static double[,] MatrixAdd(double[,] A, double[,] B)
        {
            int nrA = A.GetLength(0);
            int ncA = A.GetLength(1);

            int nrB = B.GetLength(0);
            int ncB = B.GetLength(1);

            if (nrA != nrB || ncA != ncB) { throw new System.ArithmeticException("Must be the same size"); }

            double[,] sum = new double[nrA, ncA];

            for (int nr = 0; nr < nrA; ++nr)
                for (int nc = 0; nc < ncA; ++nc)
                    sum[nr, nc] = A[nr, nc] + B[nr, nc];
            return sum;
        }


        public static double[,] Invert2By2(double[,] A)
        {
            // No checks for statistical significance
            // Standard formula used for inverting a two by two
            // [a, b; c, d]^-1 = 1 / (ad-bc) * [d, -b; -c, a]

            double a = A[0, 0];
            double b = A[1, 0];
            double c = A[0, 1];
            double d = A[1, 1];

            double[,] inverted = new double[2, 2];
            // A zero determinant gives infinite or NaN entries. Nothing throws.
            double scale = 1 / (a * d - b * c);

            inverted[0, 0] = d * scale;
            inverted[1, 0] = -b * scale;
            inverted[0, 1] = -c * scale;
            inverted[1, 1] = a * scale;

            return inverted;
        }

        /// <summary>
        /// Quaternion products do not commute. The inverse frame must be on the left to undo
        /// LocalRotationToGlobalRotation.
        /// </summary>
        public static Quaterniond GlobalRotationToLocalRotation(Quaterniond globalRotation, Quaterniond rotationOfLocalFrame)
        {
          
            return Quaterniond.Inverse(rotationOfLocalFrame) * globalRotation;
        
        }
        public static Quaterniond LocalRotationToGlobalRotation(Quaterniond localRotation, Quaterniond rotationOfLocalFrame)
        {
                return rotationOfLocalFrame * localRotation;
           
        }


        public static Vector3d ClosestPointOnALine(Vector3d A, Vector3d B, Vector3d C)
        {

            /* 
             * https://math.stackexchange.com/questions/62633/orthogonal-projection-of-a-point-onto-a-line
             * 
             * project an x onto a if we want to project a line void e onto c
             * project x = 
             * 
             * with a = A, c = B - A and x = C
             * 
             */

            Vector3d a = A;
            Vector3d c = B -  A;
            Vector3d x = C;

            // Projects onto the infinite line through A and B, so the point can lie outside the
            // segment. For example, A = (0,0,0), B = (2,0,0) and C = (5,3,0) give (5,0,0).
            Vector3d projectedPoint = Vector3d.Dot((c).normalized, (x - a)) * (c).normalized + a;

            return projectedPoint;
        }

        public static double[,] MatrixSubtract(double[,] A, double[,] B)
        {
            int nrA = A.GetLength(0);
            int ncA = A.GetLength(1);

            int nrB = B.GetLength(0);
            int ncB = B.GetLength(1);

            if (nrA != nrB || ncA != ncB) { throw new System.ArithmeticException("Must be the same size"); }

            double[,] sum = new double[nrA, ncA];

            for (int nr = 0; nr < nrA; ++nr)
                for (int nc = 0; nc < ncA; ++nc)
                    sum[nr, nc] = A[nr, nc] - B[nr, nc];
            return sum;
        }

        /// <summary>
        /// When min &gt; max the result is max. For example, Clamp(5, 10, 0) is 0.
        /// </summary>
        public static double Clamp(double d, double min, double max)
        {
            return Math.Min(Math.Max(d,min),max);
        }

        public static int Clamp(int d, int min, int max)
        {
            return Math.Min(Math.Max(d, min), max);
        }


        public static double kDeg2Rad = 0.01745329251994329500;
		public static double kRad2Deg = 57.29577951308232;
	}
}
