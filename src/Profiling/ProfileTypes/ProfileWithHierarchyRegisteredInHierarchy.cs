namespace SeltaVel.Profiling.ProfileTypes
{
    /// <summary>
    /// A profile listed at the top level of the collection, in no grouping.
    /// </summary>
    public class ProfileWithHierarchyRegisteredInHierarchy : ProfileAbstract
    {
        public ProfileWithHierarchyRegisteredInHierarchy(IProfileCollection collection, string name)
            : base(collection, name)
        {
        }
    }
}
