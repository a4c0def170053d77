using System.Threading;
using UnityEngine;

namespace Garvavik.Threading.Internal
{
    /// <summary>
    /// This thread will sit and wait until the specified amount of seconds has passed.
    /// </summary>

    public class ThreadWaitForSeconds
    {
        public ThreadWaitForSeconds(float seconds)
        {
            if (MainThreadWatchdog.CheckIfMainThread())
            {
                SeltaVel.Core.Logger.AdvLogger.LogError("Its not allowed to put the MainThread to sleep!", SeltaVel.Core.Logger.LogOptions._AlertDevInGame);
                return;
            }

            // Rounded to whole milliseconds and never below 1, so 0.25 seconds sleeps 250 ms and 0
            // or a negative value sleeps 1 ms.
            Thread.Sleep((int)Mathf.Max(1, Mathf.Round(seconds * 1000)));

            // After the sleep, keeps polling every 5 ms while Unity reports inactive.
            while (!UnityActivityWatchdog.CheckUnityActive())
                Thread.Sleep(5);
        }
    }
}
