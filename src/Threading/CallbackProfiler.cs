using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Core.Threading
{
    /// <summary>
    /// A profiling module that, when added, creates a "Callbacks" grouping with two profiles.
    /// MainThreadCallbacks starts and finishes these profiles around its two queues. Both
    /// properties stay null until OnAdd runs.
    /// </summary>
    public class CallbackProfiler : AbstractModule<CallbackProfiler>
    {
        public IProfile Callbacks { get; private set; }
        public IProfile Actions { get; private set; }

        public override void OnAdd(IProfileCollection collection)
        {
            var group = new Grouping(collection, "Callbacks");
            Callbacks = new BasicProfileInDefault(collection, group, "Callbacks to main thread");
            Actions = new BasicProfileInDefault(collection, group, "Actions to main thread");
        }
    }
}
