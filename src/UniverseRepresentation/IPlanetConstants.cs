using SeltaVel.Core.Ballistics.External;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.UniverseRepresentation
{
    /// <summary>
    /// A planet handed in by the game: its name, its centre and radius in universal space, whether
    /// it is flat, and (through IGravity) the gravity strength at an altitude.
    /// </summary>
    public interface IPlanetConstants : IGravity
    {
        string PlanetName { get; }

        Vector3d PlanetCentre { get; }

        float PlanetRadius { get; }

        /// <summary>
        /// A flat world has its sea level at the centre's y and gravity straight down.
        /// </summary>
        bool FlatWorld { get; }
    }
}
