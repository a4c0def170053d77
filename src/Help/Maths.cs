using SeltaVel.Core.CSharp;
using UnityEngine;

namespace SeltaVel.Core.Help
{
    public static class Maths
    {
        /// <summary>
        /// Modulo that takes the sign of b. Example: nfmod(-1, 3) gives 2.
        /// </summary>
        public static float nfmod(float a, float b)
        {
            return a - b * Mathf.Floor(a / b);
        }

        public static Vector3 Motion(Vector3 angularVelocity, Vector3 position)
        {
            return Vector3.Cross(angularVelocity, position);
        }

        ///<summary>Compare a numbers to see if they are all equal</summary>
        ///<param name = "toCompare">numbers to compare</param>
        ///<return>Whether or not all the numbers are equal</return>
        public static bool AllEqual(float[] toCompare)
        {
            // Throws on an empty array, since the first element is read.
            float first = 0f;
            first = toCompare[0];

            for (int i = 0; i < toCompare.Length; i++)
            {
                // Values within 0.005 of the first count as equal.
                if (Mathf.Abs(toCompare[i] - first) >= 0.005f)
                    return false;
            }

            return true;
        }

        public static float AreaOfTriangle(Vector3 a, Vector3 b, Vector3 c)
        {
            return 0.5f * Vector3.Cross(b - a, c - a).magnitude;
        }

        /// <summary>
        /// Calculates the largest product of any two of the three numbers
        /// </summary>
        public static int MaxArea(int x, int y, int z)
        {
            // Example: 2, 3, 4 gives 12. Large inputs can overflow int.
            return Mathf.Max(Mathf.Max(x * y, x * z), y * z);
        }
        /// <summary>
        /// Calculates the decay rate using half life.
        /// </summary>
        /// <param name="time">Time elapsed after half life</param>
        /// <param name="halfLife">Half life</param>
        /// <returns></returns>
        public static float DecayRate(float time, float halfLife)
        {
            // Fraction lost after time. Example: time equal to halfLife gives 0.5; twice gives
            // 0.75.
            return 1f - Mathf.Pow(0.5f, (time/ halfLife));
        }
        
        /// <summary>
        /// Picks an index with probability from the weights in p, which must be non-empty. q holds
        /// running totals.
        /// </summary>
        public static int GetChoice(float[] p, float factor)
        {
            var q = new float[p.Length];
            q[0] = p[0];

            for (int j = 1; j < p.Length; j++)
            {
                q[j] = q[j - 1] + p[j];
            }

            var nextFloat = Aux.Rnd.NextFloat(0f, 1f);

            // A positive factor pushes the draw upwards, favouring later entries.
            nextFloat = Mathf.Clamp01(nextFloat * (1 + factor));

            // A draw not below any running total (one pushed up to 1) takes the last index.
            var ans = q.Length - 1;
            for (int j = 0; j < q.Length; j++)
            {
                if (nextFloat < q[j])
                {
                    ans = j;
                    break;
                }
            }
            return ans;
        }

        /// <summary>
        /// Paired rows give x and y of each neighbour: index k uses row0[k], row1[k].
        /// </summary>
        public static readonly int[][] Offsets2D =
        {
            new[] { 1, 0, -1, 0 },
            new[] { 0, 1, 0, -1 }
        };

        public static readonly int[][] Offsets3D =
        {
            new[] { 1, 0, -1, 0, 0, 0 },
            new[] { 0, 1, 0, -1, 0, 0 },
            new[] { 0, 0, 0, 0, 1, -1 }
        };

        public static readonly int[][] Offsets2DWithDiagonal =
        {
            new[] { 1, 0, -1, 0, 1, 1, -1, -1 },
            new[] { 0, 1, 0, -1, 1, -1, 1, -1 }
        };

        /// <summary>
        /// Returns the value of the initial asymptotic exponential function at a given point x
        /// </summary>
        /// <param name="x">Value to evaluate</param>
        /// <param name="initial">Value of the inital function</param>
        /// <param name="asymptote">The function will never rise here, the limit as x tends to positive infinity</param>
        /// <param name="x1">Value of x at which f(x+x1) will be half of f(x-x1), a crude way to asign a rate</param>
        /// <param name="d1">The rate % decrease at each doubling, the lower this value the slower the rate of decline of the function</param>
        /// <returns></returns>
        public static float AsymptoticExponential(float x, float initial, float asymptote, float x1, float d1 = 0.1f)
        {
            // Example: d1 0.1, x equal to x1 closes 90 percent of the gap from initial to the
            // asymptote.
            return asymptote - (asymptote - initial) * Mathf.Pow(d1, x / x1);
        }

        /// <summary>
        /// Calculates the probability of a value in a normal distribution. 
        /// Essentially produces the Y value for a given X in the bell curve.
        /// </summary>
        /// <param name="x">The value to evaluate the probability of</param>
        /// <param name="mean">The mean value of the distribution</param>
        /// <param name="sigma">The standard deviation of the distribution</param>
        /// <returns></returns>
       public static float NormalProbability(float x, float mean, float sigma)
       {
            // Sigma is floored at 0.1 to avoid division by zero and extreme peaks.
            sigma = Mathf.Max(0.1f, sigma);

            var exponential = -Mathf.Pow(x - mean, 2) / (2*sigma * sigma);
            // 6.2831855 is 2π, giving the normal density's sqrt(2π) factor.
            var qRoot = sigma * Mathf.Sqrt( 6.2831855f );

            return (1 / qRoot) * Mathf.Exp(exponential);
       }

       public static float FurthestFromZero(float f, float f2)
       {
           // On equal magnitudes f2 is returned.
           return Mathf.Abs(f) > Mathf.Abs(f2) ? f : f2;
       }

       public static double Clamp(double x, double min, double max) 
       {
           if(x < min) return min;
           if(x > max) return max;
           return x;
       }

       public static Vector3 Abs(Vector3 vec)
       {
           if (vec.x < 0f)
               vec.x = -vec.x;
           if (vec.y < 0f)
               vec.y = -vec.y;
           if (vec.z < 0f)
               vec.z = -vec.z;
           return vec;
       }

       public static float Mod2(float x, float mod) 
       {
           // C# % keeps the sign of x, so negatives are shifted into 0 to mod. Example: Mod2(-1,
           // 3) gives 2.
           float ans = x % mod;
           if(ans < 0)
               ans += mod;
           return ans;
       }

       public static float Mod2(int x, int mod) 
       {
           float ans = x % mod;
           if(ans < 0)
               ans += mod;
           return ans;
       }
    }
}
