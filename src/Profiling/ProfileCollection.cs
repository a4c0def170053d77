/*
 * Holds the groupings and profiles in plain lists that their constructors append themselves to.
 */
using System.Collections.Generic;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Profiling
{
    public class ProfileCollection : IProfileCollection
    {
        public IList<Grouping> Groupings { get; } = new List<Grouping>();
        public IList<IProfile> Profiles { get; } = new List<IProfile>();
    }
}
