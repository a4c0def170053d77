/*
 * Sets up the watchdogs on Awake, then runs MainThreadDispatcher.Update every 0.005 seconds
 * through InvokeRepeating, while Update stores the frame count for the dispatcher to read.
 */
using UnityEngine;
using Garvavik.Threading.Internal;

public class MainThreadDispatchHelper : MonoBehaviour
{
    private float WaitForSecondsTime = 0.005f;
    
    private void Awake()
    {
        MainThreadWatchdog.Init();
        UnityActivityWatchdog.Init();
        InvokeRepeating("UpdateMainThreadDispatcher", WaitForSecondsTime, WaitForSecondsTime);
    }

    private void Update()
    {
        MainThreadDispatcher.currentFrame = Time.frameCount;
    }

    private void UpdateMainThreadDispatcher()
    {
        MainThreadDispatcher.Update();
    }   
}
