/*
 * RestartGame forwards to Internal and does nothing while Internal is null.
 */
namespace SeltaVel.Core.UnityCallbacks
{
    public class UnityInterface
    {
        public static IUnityInterface Internal;


        public static void RestartGame()
        {
            Internal?.RestartGame();
        }


    }
}
