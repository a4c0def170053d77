/*
 * Records the result of damage; Fine is true only when neither Destroyed nor Disabled is set.
 */
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Ballistics.Final
{
    public class DamageOutcome
    {
        public bool Destroyed;
        public bool Disabled;

        public bool Fine => !Destroyed && !Disabled;

        public Length SpallLength;

    }
}
