/*
 * Maps a gray value onto a jet-style blue-to-red colour. Each channel is the same trapezoid
 * shifted by 0.5: zero below -0.75, rising to 1 over -0.75..-0.25, flat to 0.25, then falling to
 * zero at 0.75. Gray -1 gives (0, 0, 0.5), 0 gives (0.5, 1, 0.5) and 1 gives (0.5, 0, 0).
 */
using UnityEngine;

namespace SeltaVel.Core.Help
{
    public class JetColormap
    {
        /// <summary>
        /// Straight line through (x0, y0) and (x1, y1) evaluated at val; the parameters come in the
        /// order y0, x0, y1, x1.
        /// </summary>
        private static float interpolate(float val, float y0, float x0, float y1, float x1)
        {
            return (val - x0) * (y1 - y0) / (x1 - x0) + y0;
        }

        private static float basic(float val)
        {
            if (val <= -0.75) return 0;
            else if (val <= -0.25) return interpolate(val, 0f, -0.75f, 1f, -0.25f);
            else if (val <= 0.25) return 1f;
            else if (val <= 0.75) return interpolate(val, 1f, 0.25f, 0f, 0.75f);
            else return 0f;
        }

        public static float red(float gray)
        {
            return basic(gray - 0.5f);
        }

        public static float green(float gray)
        {
            return basic(gray);
        }

        public static float blue(float gray)
        {
            return basic(gray + 0.5f);
        }

        public static Color Color(float gray, float alpha)
        {
            return new Color(red(gray), green(gray), blue(gray), alpha);
        }
    }
}
