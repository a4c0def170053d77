namespace SeltaVel.Profiling.ProfileTypes
{
    /// <summary>
    /// A profile listed in the collection and in its grouping.
    /// </summary>
    public class BasicProfileInDefault : ProfileAbstract
    {
        public BasicProfileInDefault(IProfileCollection collection, Grouping grouping, string name)
            : base(collection, name)
        {
            grouping.Profiles.Add(this);
        }
    }
}
