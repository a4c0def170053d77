/*
 * Declares a single member, a request to restart the game.
 */
namespace SeltaVel.Core.UnityCallbacks
{
    public interface IUnityInterface
    {
        void RestartGame();
    }
}
