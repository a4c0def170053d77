using UnityEngine;

namespace Garvavik.Threading.Internal
{
    /// <summary>
    /// Tells worker threads whether Unity is running. Active until Init's helper object sees the
    /// application pause or quit.
    /// </summary>
    public static class UnityActivityWatchdog
    {
        private static volatile bool _paused;
        private static volatile bool _quitting;

        /// <summary>
        /// Call on the main thread. Adds an object that lives across scene loads.
        /// </summary>
        public static void Init()
        {
            GameObject go = new GameObject("UnityActivityWatchdog");
            Object.DontDestroyOnLoad(go);
            go.AddComponent<Helper>();
        }

        public static bool CheckUnityActive()
        {
            return !_paused && !_quitting;
        }

        private class Helper : MonoBehaviour
        {
            private void OnApplicationPause(bool pause)
            {
                _paused = pause;
            }

            private void OnApplicationQuit()
            {
                _quitting = true;
            }
        }
    }
}
