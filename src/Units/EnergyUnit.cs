/*
 * Energy units in joules, kilocalories or calories.
 */
namespace SeltaVel.Core.Units
{
    public enum EnergyUnit
    {
        Joules,
        kcal,
        cal
    }
}
