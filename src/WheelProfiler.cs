/*
 * Profiler module that, when added to a profile collection, creates a "Wheels" grouping and seven
 * basic profiles for separate parts of the wheel physics step, exposed as properties that only
 * this class can set.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

public class WheelProfiler : AbstractModule<WheelProfiler>
{
    public IProfile WheelFixedUpdate { get; private set; }

    public IProfile Contact { get; private set; }

    public IProfile Suspension { get; private set; }

    public IProfile DirectionsAndRotations { get; private set; }

    public IProfile Object { get; private set; }

    public IProfile Friction { get; private set; }

    public IProfile Forces { get; private set; }

    /// <summary>
    /// Each profile property stays null until this runs, so code that times wheel work can use them
    /// only after the module has been added to a collection.
    /// </summary>
    public override void OnAdd(IProfileCollection collection)
    {
        // Every profile below is registered under this one grouping, so all of them appear
        // together as "Wheels".
        Grouping group = new Grouping(collection, "Wheels");
        WheelFixedUpdate = new BasicProfileInDefault(collection, group, "Total fixed update");
        Contact = new BasicProfileInDefault(collection, group, "Collisions");
        Suspension = new BasicProfileInDefault(collection, group, "Suspensions");
        DirectionsAndRotations = new BasicProfileInDefault(collection, group, "Directions and rotations");
        Object = new BasicProfileInDefault(collection, group, "Wheel object");
        Friction = new BasicProfileInDefault(collection, group, "Friction");
        Forces = new BasicProfileInDefault(collection, group, "Forces");
    }
}
