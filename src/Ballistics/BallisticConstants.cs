/*
 * Shares one static FinalProperties object: a diameter modifier that defaults to 2, and a Debug
 * flag that can be set only from inside FinalProperties.
 */
namespace SeltaVel.Core.Ballistics
{
    public class BallisticConstants
    {
        public class FinalProperties
        {
            public float DamageAndDestructionDiameterModifier = 2f;

            public bool Debug { get; private set; }
        }

        public static FinalProperties Final = new FinalProperties();
    }
}
