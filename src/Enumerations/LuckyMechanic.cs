/*
 * Off is not the zero value, so default(LuckyMechanic) is Leaderboard.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Enumerations
{
    public enum LuckyMechanic
    {
        Leaderboard,
        Off,
        LeaderboardWithFactionOverride
    }
}
