/*
 * Rounding helpers for floats, doubles and display strings. The increment-based methods round to a
 * grid and then call R to trim float noise to the increment's decimal places. R and the
 * fixed-place R0..R4 variants scale by a power of ten, round and scale back. Mathf.Round and
 * Math.Round both round halves to even.
 */
using UnityEngine;

namespace SeltaVel.Core.Help
{
    public static class Rounding
    {
        /// <summary>
        /// For increments below 1, the number of decimals is -floor(log10(increment)): 0.05 gives
        /// 2, so 0.1234 rounds to 2 × 0.05 and is then trimmed to 0.1.
        /// </summary>
        public static float RIncrement(float f, float increment)
        {
            float answer = Mathf.Round(f / increment) * increment;
            if (increment < 1)
            {
                float log10Increment = Mathf.Log10(increment);
                answer = R(answer, -Mathf.FloorToInt(log10Increment));
            }
            return answer;
        }

        /// <summary>
        /// Rounds on a grid anchored at theDefault rather than zero, and an increment of 0 returns
        /// f unchanged. Example: f 7.3, increment 2 and default 1 give 6.3, then 6, then 7.
        /// </summary>
        public static float RIncrementFromDefault(float f, float increment, float theDefault)
        {
            float answer;
            if (increment == 0)
                return f;

            float indexable = f - theDefault;
            
            
            answer = Mathf.Round(indexable / increment) * increment;
            if (increment < 1)
            {
                float log10Increment = Mathf.Log10(increment);
                answer = R(answer, -Mathf.FloorToInt(log10Increment));
            }

            return answer+theDefault;
        }

        public static float RoundToNearestMultipleOf(float i, float v)
        {
            return Mathf.Round(i/v)*v;
        }

        /// <summary>
        /// Divides in float: 15 and 10 give 1.5, which rounds to even 2 and returns 20, while 25
        /// gives 2.5, then 2, then 20.
        /// </summary>
        public static int RoundToNearestMultipleOf(int i, int v)
        {
            return (int)Mathf.Round((float)i / (float)v) * v;
        }

        /// <summary>
        /// A negative i rounds to tens, hundreds and so on: R(1234, -2) is 1200.
        /// </summary>
        public static float R(float f, int i)
        {
            float fPow = Mathf.Pow(10f, i);
            return Mathf.Round(f * fPow) / fPow;
        }

        public static double R(double d, int i)
        {
            double fPow = System.Math.Pow(10f, i);
            return System.Math.Round(d * fPow) / fPow;
        }

        public static float R0(float f)
        {
            return Mathf.Round(f);
        }

        public static double R0(this double f)
        {
            return System.Math.Round(f);
        }

        public static float R1(float f)
        {
            return Mathf.Round(f * 10f) / 10f;
        }

        public static double R1(this double f)
        {
            return System.Math.Round(f * 10f) / 10f;
        }

        public static float R2(float f)
        {
            return Mathf.Round(f * 100f) / 100f;
        }

        public static double R2(double f)
        {
            return System.Math.Round(f * 100f) / 100f;
        }

        public static float R3(float f)
        {
            return Mathf.Round(f * 1000f) / 1000f;
        }

        public static double R3(double f)
        {
            return System.Math.Round(f * 1000f) / 1000f;
        }

        public static float R4(float f)
        {
            return Mathf.Round(f * 10000f) / 10000f;
        }

        public static double R4(double f)
        {
            return System.Math.Round(f * 10000f) / 10000f;
        }

        /// <summary>
        /// Example: 12345 gives R1(12.345), shown as 12.3k, and 2500000 gives 2.5m. Values under
        /// 1000, including negatives, come out as rounded whole numbers.
        /// </summary>
        public static string LargeNumberToString_3DP(float n)
        {
            if (n < 1000) return Mathf.Round(n).ToString();
            if (n < 10000f) return R2(n / 1000f) + "k";
            if (n < 100000f) return R1(n / 1000f) + "k";
            if (n < 1000000f) return R0(n / 1000f) + "k";
            return R2(n / 1000000f) + "m";
        }

        /// <summary>
        /// Math.Round rounds halves to even before the cast, so 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        public static int DoubleToInt(double d)
        {
            return (int)System.Math.Round(d);
        }

        public static int FloatToInt(float f)
        {
            return (int)System.Math.Round(f);
        }

        /// <summary>
        /// Converts metres to whole millimetres, so 1.5 gives 1500.
        /// </summary>
        public static int FloatMToIntMm(float f)
        {
            return Mathf.RoundToInt(f*1000f);
        }
    }
}
