/*
 * Keeps one process-wide set of objects flagged as immortal. The set is static, so every instance
 * marks, unmarks, queries and clears the same membership.
 */
using System;
using System.Collections.Generic;


namespace SeltaVel.Core.LearningHelp.Immortality
{
    public class Immortalise : ISetImmortaility, ISeeImmortality
    {
        /// <summary>
        /// Membership uses the objects' own equality and hash codes. Null is never added, so
        /// IsImmortal(null) returns false.
        /// </summary>
        private static HashSet<object> ImmortalBlocks = new HashSet<object>();

        public void MarkAsImmortal(object obj)
        {
            if (obj != null)
            {
                ImmortalBlocks.Add(obj);
            }
        }

        public void MarkAsMortal(object obj)
        {
            if (obj != null)
            {
                ImmortalBlocks.Remove(obj);
            }
        }

        public bool IsImmortal(object obj)
        {
            return ImmortalBlocks.Contains(obj);
        }

        public void Clear()
        {
            ImmortalBlocks.Clear();
        }
    }
}
