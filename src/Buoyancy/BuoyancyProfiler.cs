/*
 * Profiling module that registers two named hierarchical profiles when added to a collection;
 * FullCalc and SparseCalc stay null until OnAdd runs. The sparse calculator times its work with
 * SparseCalc.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Core.Buoyancy
{
    public class BuoyancyProfiler : AbstractModule<BuoyancyProfiler>
    {

        public IProfile FullCalc { get; private set; }
        public IProfile SparseCalc { get; private set; }


        public override void OnAdd(IProfileCollection collection)
        {            
            FullCalc = new ProfileWithHierarchyRegisteredInHierarchy(collection, "Full Buoyancy Calc");
            SparseCalc = new ProfileWithHierarchyRegisteredInHierarchy(collection, "Sparse Buoyancy Calc");
        }
    }
}
