/*
 * Seven critical-effect kinds covering explosions, shields, accuracy for three weapon kinds, and
 * internal explosions.
 */
namespace SeltaVel.Core.Enumerations
{
    public enum CriticalType
    {
        ExplosionAmplify,
        ShieldReflect,
        CramAccuracy,
        ApsAccuracy,
        PentrateShield,
        InternalExplosionAvoidance,
        LamAccuracy
    }
}
