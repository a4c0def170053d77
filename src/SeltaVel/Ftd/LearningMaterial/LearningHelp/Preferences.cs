/*
 * Holds a single tutorial preference, a water height that defaults to 0.1.
 */
namespace SeltaVel.Ftd.LearningMaterial.LearningHelp
{
    public class Preferences : IPreferences
    {
        public float WaterHeight { get; set; } = 0.1f;
    }
}
