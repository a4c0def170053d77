using System.IO;
using SeltaVel.Core.Constants;
using UnityEngine;

namespace SeltaVel.Core.Tests.Small
{
    /// <summary>
    /// A fresh engine for one test: this thread is the main thread, the scene and clock are reset,
    /// the library knows it is under test, and Dir is a new temporary folder deleted afterwards.
    /// </summary>
    public abstract class SmallWorld : TestWorld
    {
        protected SmallWorld()
        {
            MakeThisTheUnityMainThread();
            FrameDriver.Reset();
            Get.IsUnitTesting = true;
            MakeTempDir("small");
        }

        public override void Dispose()
        {
            FrameDriver.Reset();
            DeleteTempDir();
        }

        protected string WriteFile(string relative, string text)
        {
            string full = Path.Combine(Dir, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            File.WriteAllText(full, text);
            return full;
        }

        protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-4f)
        {
            Assert(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected.ToString("F5") + ", got " + actual.ToString("F5"));
        }

        private static void Assert(bool ok, string message)
        {
            Xunit.Assert.True(ok, message);
        }
    }
}
