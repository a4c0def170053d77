using System;
using System.Collections.Generic;

namespace SeltaVel.Profiling
{
    /// <summary>
    /// Holds the collection that modules add their profiles to.
    /// </summary>
    public static class Entry
    {
        internal static readonly object LOCK = new object();
        internal static readonly List<Action> ModuleResets = new List<Action>();

        public static IProfileCollection Collection { get; private set; } = new ProfileCollection();

        /// <summary>
        /// Switches profiling off, forgets every module and starts an empty collection. Modules
        /// are made again on their next use.
        /// </summary>
        public static void TestReset()
        {
            lock (LOCK)
            {
                P.Active = false;
                foreach (Action reset in ModuleResets)
                    reset();
                ModuleResets.Clear();
                Collection = new ProfileCollection();
            }
        }
    }
}
