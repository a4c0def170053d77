using System;
using System.IO;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Timing.Internal;
using UnityEngine;

namespace SeltaVel.Core.Example
{
    /// <summary>
    /// Plays Unity's part for a few hundred frames: a GameObject carries the CLOCK and the
    /// CoroutineRunner, and the stand-in's FrameDriver runs the engine loop.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            string folder = Path.Combine(Path.GetTempPath(), "SeltaVelExample");
            Directory.CreateDirectory(folder);
            Get.Initialise("Example", folder, folder);
            string logFile = Path.Combine(folder, "log.txt");
            AdvLogger.InitTextLog(logFile, true);

            GameObject engine = new GameObject("Engine");
            engine.AddComponent<CLOCK>();
            CoroutineRunner.i = engine.AddComponent<CoroutineRunner>();

            int updates = 0, seconds = 0, quarters = 0;
            GameEvents.UpdateEvent.RegWithEvent(t => updates++);
            GameEvents.Once_Second.RegWithEvent(t => { seconds++; Console.WriteLine($"Once_Second at game time {Time.time:F2} s, frame {Time.frameCount}"); });
            GameEvents.Four_Second.RegWithEvent(t => quarters++);
            CoroutineRunner.i.InvokeThis(() => Console.WriteLine($"Delayed action ran at {Time.time:F2} s"), 1.5f);
            AdvLogger.LogInfo("Example started", LogOptions.None);

            FrameDriver.Frames(300, 0.02f);
            AdvLogger.LogInfo($"Example ran {Time.frameCount} frames", LogOptions.None);
            AdvLogger.Done();

            Console.WriteLine($"Frames: {Time.frameCount}, game time: {Time.time:F2} s");
            Console.WriteLine($"UpdateEvent: {updates}, Once_Second: {seconds}, Four_Second: {quarters}");
            Console.WriteLine($"Written log: {logFile} ({(File.Exists(logFile) ? new FileInfo(logFile).Length : 0)} bytes)");

            // The player quits: the game's own quit path runs and ends the process.
            FrameDriver.Quit();
        }
    }
}
