using System.Threading;
using UnityEngine;

namespace Garvavik.Threading.Internal
{
    /// <summary>
    /// This thread will sit and wait until the game hits the next frame.
    /// </summary>
    public class ThreadWaitForNextFrame
    {
        public ThreadWaitForNextFrame(int waitFrames = 1, int sleepTime = 5)
        {
            // Zero or a negative count returns at once, even on the main thread.
            if (waitFrames <= 0) { return; }

            if (MainThreadWatchdog.CheckIfMainThread())
            {
                SeltaVel.Core.Logger.AdvLogger.LogError("Its not allowed to put the MainThread to sleep!", SeltaVel.Core.Logger.LogOptions._AlertDevInGame);
                return;
            }

            int startFrame = MainThreadDispatcher.currentFrame;

            Thread.Sleep(sleepTime);

            // Waits until waitFrames more frames have begun: with waitFrames 1 starting on frame 10,
            // this exits at frame 11, and never while Unity is inactive.
            while (!UnityActivityWatchdog.CheckUnityActive() || !(startFrame + waitFrames <= MainThreadDispatcher.currentFrame))
                Thread.Sleep(sleepTime);
        }
    }
}
