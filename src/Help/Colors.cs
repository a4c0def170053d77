/*
 * Converts between Color and vectors and packs small integer flags into colour channels.
 * EncodeColourChanel keeps the upper bits of a channel's 8-bit value and writes a flag into the
 * low three bits, and DecodeFlag reads it back. CleanUpColorBeforePassingOut encodes alpha, green
 * and blue, and red when asked, before a colour is handed on.
 */
using System;
using System.Runtime.CompilerServices;
using SeltaVel.Core.Logger;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SeltaVel.Core.Help
{
    public static class Colors
    {
        public static  Vector3 ColorToVector3(Color c)
        {
            return new Vector3(c.r, c.g, c.b);
        }

        public static  Color Vector3ToColor(Vector3 v)
        {
            return new Color(v.x, v.y, v.z);
        }

        public static Vector4 ColorToVector4(Color c)
        {
            return new Vector4(c.r, c.g, c.b, c.a);
        }

        public static Color Vector4ToColor(Vector4 v)
        {
            return new Color(v.x, v.y, v.z, v.w);
        }

        /// <summary>
        /// Example: 0.4 × 255 rounds to 102, clearing the low bits gives 96, flag 3 makes 99, and
        /// the method returns 99/255. DecodeFlag then gives 99 % 8 = 3.
        /// </summary>
        public static float EncodeColourChanel(float color, int flag)
        {
            flag = flag.Clamp(0, 7);
            float f1 = Mathf.Round(color*255);
            float f2 = Mathf.Floor(f1/8) * 8;
            return (f2 + flag) / 255;
        }

        public static int DecodeFlag(float color)
        { 
            int f1 = Mathf.RoundToInt(color*255);
            return f1 % 8;
        }

        public static Color CleanUpColorBeforePassingOut(Color color, float damageLevel = 0f, int flagToSend = 0, int flagToSendRed = -1, int flagToSendAlpha = 1)
        {
            color.a = Mathf.Min(color.a, 0.99f); //Alpha should never be 1.
            color.a = EncodeColourChanel(color.a, flagToSendAlpha);

            // Green carries the damage level scaled by 8 into a flag, so damage 0.5 encodes 4.
            color.g = EncodeColourChanel(color.g, Mathf.RoundToInt(Mathf.Clamp01(damageLevel) * 8));

            color.b = EncodeColourChanel(color.b, flagToSend);

            // The default of -1 leaves red untouched; only values 0..7 write a flag.
            if(flagToSendRed >= 0 && flagToSendRed <= 7)
            {
                color.r = EncodeColourChanel(color.r, flagToSendRed);
            }

            return color;
        }

        /// <summary>
        /// Inverts red, green and blue and forces full opacity.
        /// </summary>
        public static Color ContrastColor(Color color)
        {
            var newColor = new Color(1f - color.r, 1f - color.g, 1f - color.b, 1f);
            return newColor;
        }
    }
}
