/*
 * Lets health code ask its owner for the material volume.
 */
using SeltaVel.Core.Ballistics.Final.Health;
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Ballistics.Final.Health
{
    public interface IHealthCallback
    {
        Volume GetMaterialVolume();
    }
}
