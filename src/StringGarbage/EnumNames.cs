/*
 * Caches each value's ToString result in a static dictionary, so repeated lookups for the same
 * value return the stored string. Each closed type T has its own dictionary.
 */
using System.Collections.Generic;

namespace SeltaVel.Core.StringGarbage
{
    public static class EnumNames<T> 
    {
        private static readonly Dictionary<T, string> Names = new Dictionary<T, string>();

        public static string GetName(T me)
        {
            string returnv;

            if (!Names.TryGetValue(me, out returnv))
            {
                returnv = me.ToString();

                Names.Add(me,returnv);
            }

            return returnv;
        }
    }
}
