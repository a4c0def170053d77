/*
 * Names the source type of a power request. None is zero and so is the default value, followed by
 * fourteen named kinds.
 */
namespace SeltaVel.Core.Enumerations
{
    public enum PowerRequestType
    {
        None,
        JetStabiliser,
        ResourceGatherer,
        ResourceProcessor,
        FortressTurbine,
        Generator,
        HeartStone,
        HeatDecoy,
        Shield,
        Drill,
        Laser,
        Propulsion,
        Railgun,
        ControlSurface,
        Bloomery
    }
}
