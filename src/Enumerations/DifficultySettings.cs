/*
 * Four preset difficulty levels plus Custom.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Enumerations
{
    public enum DifficultySettings
    {
        Easy,
        Medium,
        Hard,
        VeryHard,
        Custom
    }
}
