/*
 * Exposes one read-write float setting, WaterHeight, to the implementer's callers.
 */
namespace SeltaVel.Ftd.LearningMaterial.LearningHelp
{
    public interface IPreferences
    {
        float WaterHeight { get; set; }
    }
}
