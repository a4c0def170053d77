/*
 * Key control is enabled, or disabled either by the UI or by the game.
 */
namespace SeltaVel.Core.Constants
{
    public enum KeyControlStatus
    {
        Enabled,
        DisabledByUi,
        DisabledByGame
    }
}
