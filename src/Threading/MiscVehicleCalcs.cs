/*
 * Lazily created singleton of the several-routines dedicated thread; the first read of Instance
 * builds it and so starts its background thread.
 */
using SeltaVel.Core.Collections;
using UnityEngine.Profiling;

namespace SeltaVel.Core.Threading
{
    public class MiscVehicleCalcs : DedicatedThreadSeveralRoutines
    {
        public static MiscVehicleCalcs Instance
        {
            get
            {
                return _instance ?? (_instance = new MiscVehicleCalcs());
            }
        }

        private MiscVehicleCalcs()
        {
        }

        private static MiscVehicleCalcs _instance = null;
    }
}
