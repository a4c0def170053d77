/*
 * Kinds of charge, with Unknown as the zero default.
 */
namespace SeltaVel.Core.Misc
{
    public enum ChargeType
    {
        Unknown,
        Cordite,
        Ballisite,
        Prismatic,
        Brown
    }
}
