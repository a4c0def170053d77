using System.Collections.Generic;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Profiling
{
    /// <summary>
    /// Every grouping and profile the modules created, in the order they were made.
    /// </summary>
    public interface IProfileCollection
    {
        IList<Grouping> Groupings { get; }
        IList<IProfile> Profiles { get; }
    }
}
