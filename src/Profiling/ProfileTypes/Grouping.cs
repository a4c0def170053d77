using System.Collections.Generic;

namespace SeltaVel.Profiling.ProfileTypes
{
    /// <summary>
    /// A named group of profiles, added to the collection when made.
    /// </summary>
    public class Grouping
    {
        public string Name { get; }
        public List<IProfile> Profiles { get; } = new List<IProfile>();

        public Grouping(IProfileCollection collection, string name)
        {
            Name = name;
            collection.Groupings.Add(this);
        }
    }
}
