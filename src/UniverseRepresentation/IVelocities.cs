namespace SeltaVel.Core.UniverseRepresentation
{
    /// <summary>
    /// The velocities kept for one object (see ConstructableVelocities). No caller reads through
    /// it yet.
    /// </summary>
    public interface IVelocities
    {
    }
}
