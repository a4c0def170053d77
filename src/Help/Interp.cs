/*
 * Linear interpolation helpers. The Vector2 overloads treat sRange and dRange as two points (x, y)
 * on a line and evaluate that line at x. The float overloads map x from sMin..sMax onto
 * dMin..dMax: with sMin 0, sMax 10, dMin 100 and dMax 200, x 5 gives 150.
 */
namespace SeltaVel.Core.Help
{
    public static class Interp
    {
        public static float TwoPoints(UnityEngine.Vector2 sRange, UnityEngine.Vector2 dRange, float x)
        {
            return sRange.y + (dRange.y - sRange.y) * (x - sRange.x) / (dRange.x - sRange.x);
        }

        public static float TwoPoints(float sMin, float sMax, float dMin, float dMax, float x)
        {
            return dMin + (dMax - dMin)*(x - (sMin))/(sMax - (sMin));
        }

        /// <summary>
        /// The clamp uses the smaller and larger of dMin and dMax, so a reversed output range still
        /// clamps; x 20 in the example above gives 200.
        /// </summary>
        public static float TwoPointsClamped(float sMin, float sMax, float dMin, float dMax, float x)
        {
            var min = UnityEngine.Mathf.Min(dMin, dMax);
            var max = UnityEngine.Mathf.Max(dMin, dMax);

            return UnityEngine.Mathf.Clamp(TwoPoints(sMin, sMax, dMin, dMax, x), min, max);
        }

        /// <summary>
        /// Clamps to the span between the two points' y values.
        /// </summary>
        public static float TwoPointsClamped(UnityEngine.Vector2 sRange, UnityEngine.Vector2 dRange, float x)
        {
            var min = UnityEngine.Mathf.Min(sRange.y, dRange.y);
            var max = UnityEngine.Mathf.Max(sRange.y, dRange.y);

            return UnityEngine.Mathf.Clamp(TwoPoints(sRange, dRange, x), min, max);
        }
    }
}
