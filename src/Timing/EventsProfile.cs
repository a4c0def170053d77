/*
 * Registers five profiling entries, four fixed-update stages and a reset step, under one shared
 * grouping when the module is added to a profile collection. The properties stay null until OnAdd
 * has run.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Core.Timing
{

    public class EventsProfile : AbstractModule<EventsProfile>
    {
        public IProfile FixedUpdate1 { get; private set; }
        public IProfile FixedUpdate2 { get; private set; }
        public IProfile FixedUpdate3 { get; private set; }
        public IProfile FixedUpdate4 { get; private set; }
        public IProfile ResetSafeValues { get; private set; }

        public override void OnAdd(IProfileCollection collection)
        {

            // Every entry below is created in this grouping, so they appear together under one
            // heading.
            var A = new Grouping(collection, "Game Events (callback system)");

            FixedUpdate1 = new BasicProfileInDefault(collection, A, "Fixed Update (one)");
            FixedUpdate2 = new BasicProfileInDefault(collection, A, "Fixed Update (two)");
            FixedUpdate3 = new BasicProfileInDefault(collection, A, "Fixed Update (three)");
            FixedUpdate4 = new BasicProfileInDefault(collection, A, "Fixed Update (four)");
            ResetSafeValues = new BasicProfileInDefault(collection, A, "Reset safe values");
        }
    }

}
