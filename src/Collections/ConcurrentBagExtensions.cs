/*
 * Adds Clear and Remove to ConcurrentBag by draining it with TryTake.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
    public static class ConcurrentBagExtensions
    {
        public static void Clear<T>(this ConcurrentBag<T> bag)
        {
            while (bag.TryTake(out _)) {}
        }

        public static bool Remove<T>(this ConcurrentBag<T> bag, T item)
        {
            bool flag = false;
            List<T> trash = new List<T>();
            while (bag.TryTake(out T t))
            {
                if (object.Equals(item, t))
                {
                    flag = true;
                    break;
                }
                trash.Add(t);
            }
            
            // Items taken before the match are added back, so only the first equal item is
            // removed; meanwhile they are missing from the bag for other threads.
            foreach (T t in trash)
            {
                bag.Add(t);
            }
            return flag;
        }
    }
}
