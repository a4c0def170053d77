/*
 * Rescales a value on each object so the values average 1, dividing each by the mean taken before
 * any setter runs; 2, 4 and 6 become 0.5, 1 and 1.5.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SeltaVel.Core.Widgets
{
    public class Normalising<T>
    {
        public List<T> Objects;

        public Normalising(List<T> objects)
        {
            Objects = objects;
        }

        public void NormaliseBy(Func<T, float> fnGetValue, Action<T, float> fnSetValue)
        {
            var total = Objects.Sum(fnGetValue);

            total /= Objects.Count;

            Objects.ForEach(t => fnSetValue(t, fnGetValue(t) / total));
        }
    }
}
