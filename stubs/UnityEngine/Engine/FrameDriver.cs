// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The stand-in's own engine loop (not a Unity API): programs and tests call Frame() where Unity
    /// would run a frame. One Frame(deltaTime):
    ///   1. Time moves on by deltaTime (scaled by Time.timeScale for time/deltaTime), frameCount + 1.
    ///   2. Start, once, on each active and enabled MonoBehaviour that has not started.
    ///   3. While fixed time is behind: FixedUpdate, Rigidbody steps, WaitForFixedUpdate coroutines.
    ///   4. Update; then due Invoke/InvokeRepeating calls; then coroutines step.
    ///   5. LateUpdate, OnRenderObject, OnGUI (once), WaitForEndOfFrame coroutines.
    ///   6. Objects given to Object.Destroy (whose delay is over) are destroyed (OnDestroy runs).
    ///   7. Input's key down/up edges and GUI's test clicks are cleared.
    /// Messages are called on live, active and enabled MonoBehaviours of scene objects, in creation order.
    /// </summary>
    public static partial class FrameDriver
    {
        private struct PendingDestroy
        {
            public Object Target;
            public double Due;
        }

        private static readonly List<PendingDestroy> s_destroys = new List<PendingDestroy>();

        public static void Frame(float deltaTime = 0.02f)
        {
            UnityThread.MainThread = System.Threading.Thread.CurrentThread;
            Time.BeginFrame(deltaTime);

            foreach (MonoBehaviour b in Running())
                if (!b.m_started && b.IsAlive)
                    b.CallStart();

            while (Time.BeginFixedStep())
            {
                try
                {
                    Send("FixedUpdate");
                    foreach (GameObject go in GameObject.SceneObjects())
                        if (go.IsAlive && go.activeInHierarchy)
                            foreach (Rigidbody body in go.GetComponents<Rigidbody>())
                                body.Step(Time.fixedDeltaTime);
                    MonoBehaviour.StepCoroutines(CoroutinePhase.Fixed);
                }
                finally
                {
                    Time.EndFixedStep();
                }
            }

            Send("Update");
            MonoBehaviour.RunInvokes();
            MonoBehaviour.StepCoroutines(CoroutinePhase.Update);
            Send("LateUpdate");
            Send("OnRenderObject");
            GUI.BeginPass();
            Send("OnGUI");
            MonoBehaviour.StepCoroutines(CoroutinePhase.EndOfFrame);

            RunDestroys();
            Input.EndFrame();
            GUI.EndFrame();
        }

        public static void Frames(int n, float deltaTime = 0.02f)
        {
            for (int i = 0; i < n; i++)
                Frame(deltaTime);
        }

        /// <summary>OnApplicationQuit on the behaviours of active objects (the scene is left as it is).</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in Behaviours(false))
                MonoBehaviour.SendMessageTo(b, "OnApplicationQuit");
        }

        /// <summary>OnApplicationFocus(hasFocus) on the behaviours of active objects.</summary>
        public static void Focus(bool hasFocus)
        {
            foreach (MonoBehaviour b in Behaviours(false))
                MonoBehaviour.SendMessageTo(b, "OnApplicationFocus", hasFocus);
        }

        /// <summary>
        /// A fresh start: every scene object is destroyed (OnDestroy runs), coroutines, invokes and
        /// pending destroys are dropped, and Time, Input, GUI, Screen and Cursor go back to their
        /// defaults.
        /// </summary>
        public static void Reset()
        {
            UnityThread.MainThread = System.Threading.Thread.CurrentThread;
            foreach (GameObject go in GameObject.SceneObjects())
                if (go.IsAlive && go.transform.parent == null)
                    go.DestroyNow();
            lock (s_destroys)
                s_destroys.Clear();
            MonoBehaviour.ClearAll();
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Screen.width = 1920;
            Screen.height = 1080;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            lock (s_destroys)
                s_destroys.Add(new PendingDestroy { Target = target, Due = Time.timeAsDouble + delay });
        }

        private static void RunDestroys()
        {
            List<PendingDestroy> due;
            double now = Time.timeAsDouble;
            lock (s_destroys)
            {
                due = s_destroys.FindAll(d => d.Due <= now + 1e-7);
                s_destroys.RemoveAll(d => d.Due <= now + 1e-7);
            }
            foreach (PendingDestroy d in due)
                if (d.Target)
                    d.Target.DestroyNow();
        }

        private static List<MonoBehaviour> Running() => Behaviours(true);

        private static List<MonoBehaviour> Behaviours(bool enabledOnly)
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (!go.IsAlive || !go.activeInHierarchy)
                    continue;
                foreach (Component c in go.m_components.ToArray())
                    if (c is MonoBehaviour b && b.IsAlive && (!enabledOnly || b.enabled))
                        list.Add(b);
            }
            return list;
        }

        /// <summary>Calls the message on each running behaviour that has started and is still running.</summary>
        private static void Send(string message)
        {
            foreach (MonoBehaviour b in Running())
                if (b.m_started && b.IsAlive && b.enabled && b.gameObject.activeInHierarchy && b.HasMessage(message))
                    MonoBehaviour.SendMessageTo(b, message);
        }
    }
}
