/*
 * Describes a storable resource by per-unit volume, mass and displacement, its component id and
 * unit, and the volume of an amount. The constraint makes T a type implementing IStorable of
 * itself.
 */
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Id;
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Costs
{
    public interface IStorable<T> where T : IStorable<T>
    {
        Volume VolumePerUnit { get; }

        Mass MassPerUnit { get; }

        Volume DisplacementVolumePerUnit { get; }

        ComponentId ComponentId { get; }

        ResourceUnit Unit { get; }

        Volume VolumeOfThisAmount( double amount );
    };
}
