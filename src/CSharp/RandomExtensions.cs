/*
 * Adds to System.Random full-range unsigned integers, floats and doubles in a range, random 2D
 * unit vectors and weighted index picks. The range mapping lives in NextFloat and NextDouble, and
 * UnitVector2 and the weighted picks build on NextFloat.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SeltaVel.Core.CSharp
{
    public static class RandomExtensions
    {
        public static ulong NextInt64(this System.Random rnd)
        {
            // Eight random bytes reinterpreted as a ulong cover its whole range, which Random.Next
            // cannot.
            var buffer = new byte[8];
            rnd.NextBytes(buffer);
            return BitConverter.ToUInt64(buffer, 0);
        }
        
        public static uint NextInt32(this System.Random rnd)
        {
            var buffer = new byte[4];
            rnd.NextBytes(buffer);
            return BitConverter.ToUInt32(buffer, 0);
        }

        public static float NextFloat(this System.Random rnd, float min = 0f, float max = 1f)
        {
            // Maps NextDouble's [0, 1) linearly onto [min, max), e.g. min 2, max 5 and a draw of
            // 0.5 give 3.5.
            return (float)rnd.NextDouble() * (max - min) + min;
        }

        public static double NextDouble(this System.Random rnd, double min = 0f, double max = 1f)
        {
            return rnd.NextDouble() * (max - min) + min;
        }

        /// <summary>
        /// Picks uniformly with the calling thread's Aux.Rnd; an empty list gives default(T).
        /// </summary>
        public static T RandomItem<T>(this List<T> list) => Help.Aux.GetRandomFromList(list);

        public static Vector2 UnitVector2(this System.Random rnd)
        {
            // An angle drawn evenly over a full turn; its cosine and sine form a vector of length
            // 1.
            var r = rnd.NextFloat(0f, 2 * Mathf.PI);
            return new Vector2(Mathf.Cos(r), Mathf.Sin(r));
        }


        /// <summary>
        /// Draws a point in [0, total) and subtracts each weight in turn until the remainder
        /// reaches zero or below, returning that index. With weights [1, 3] and a draw of 2.5: 2.5
        /// − 1 = 1.5, then 1.5 − 3 = −1.5, so the result is 1.
        /// </summary>
        public static int RandomFromWeights(this System.Random rnd, List<float> weights)
        {
            if (weights.Count < 0)
                return -1;

            float totalWeight = 0;
            for (var i = 0; i < weights.Count; i++)
                totalWeight += weights[i];

            // An empty list or a non-positive total gives -1.
            if (totalWeight <= 0)
                return -1;

            float iWeight = rnd.NextFloat(0, totalWeight);

            var j = 0;
            for (var i = 0; i < weights.Count; i++)
            {
                iWeight -= weights[i];
                if (iWeight <= 0)
                    return j;

                j++;
            }
            
            // Reached only when rounding leaves a positive remainder after all weights; the last
            // index is returned.
            return j - 1;
        }

        /// <summary>
        /// The same walk over any sequence. The sequence is enumerated twice, so it must yield the
        /// same values both times; an empty one gives -1.
        /// </summary>
        public static int RandomFromWeights(this System.Random rnd, IEnumerable<float> weights)
        {
            float totalWeight = 0;
            foreach(var w in weights)
                totalWeight += w;

            float iWeight = rnd.NextFloat(0, totalWeight);

            var j = 0;
            foreach (var weight in weights)
            {
                iWeight -= weight;
                if (iWeight <= 0)
                    return j;

                j++;
            }
            
            return j - 1;
        }
    }
}
