// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// The engine's main thread: the thread that first touched the engine (recorded when this
    /// assembly is first used). Main-thread-only calls such as new Mesh() check it. A test runner
    /// whose tests run on other threads sets MainThread to the thread that drives the frames.
    /// </summary>
    public static partial class UnityThread
    {
        public static Thread MainThread { get; set; }

        public static bool IsMainThread => Thread.CurrentThread == MainThread;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RecordMainThread()
        {
            MainThread = Thread.CurrentThread;
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>Not in .NET Framework 4.8; the compiler only needs the name.</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
