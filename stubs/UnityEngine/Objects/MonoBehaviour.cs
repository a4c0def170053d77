// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Messages (Awake, Start, Update, OnGUI...) are found by name, private ones included, and called
    /// by AddComponent and the FrameDriver. An exception thrown by a message is logged through
    /// Debug.LogException and the caller goes on, as in Unity.
    /// </summary>
    public partial class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<InvokeCall> s_invokes = new List<InvokeCall>();

        [NonSerialized] private bool m_awoken;
        [NonSerialized] internal bool m_started;

        // ---- Messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (s_messages)
            {
                if (!s_messages.TryGetValue(type, out var byName))
                    s_messages[type] = byName = new Dictionary<string, MethodInfo>();
                if (!byName.TryGetValue(name, out MethodInfo found))
                {
                    for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (m.Name == name && !m.IsGenericMethodDefinition && (found == null || m.GetParameters().Length < found.GetParameters().Length))
                                found = m;
                    byName[name] = found;
                }
                return found;
            }
        }

        /// <summary>Calls the named message if the object has it; arguments are passed when the method takes them.</summary>
        internal static object SendMessageTo(Object target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null)
                return null;
            int n = m.GetParameters().Length;
            object[] pass = n == 0 ? null : args.Length == n ? args : new object[n];
            try
            {
                return m.Invoke(target, pass);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
                return null;
            }
        }

        internal bool HasMessage(string name) => FindMethod(GetType(), name) != null;

        internal void Wake()
        {
            if (!m_awoken)
            {
                m_awoken = true;
                SendMessageTo(this, "Awake");
            }
            if (enabled && IsAlive && gameObject.activeInHierarchy)
                SendMessageTo(this, "OnEnable");
        }

        internal void Sleep()
        {
            if (m_awoken && enabled)
                SendMessageTo(this, "OnDisable");
            StopAllCoroutines();
        }

        internal void EnabledChanged()
        {
            if (!m_awoken || !IsAlive || !gameObject.activeInHierarchy)
                return;
            SendMessageTo(this, enabled ? "OnEnable" : "OnDisable");
        }

        /// <summary>Start runs once, before the first FixedUpdate/Update; an IEnumerator Start runs as a coroutine.</summary>
        internal void CallStart()
        {
            m_started = true;
            if (SendMessageTo(this, "Start") is IEnumerator routine)
                StartCoroutine(routine);
        }

        internal override void DestroyNow()
        {
            if (!IsAlive)
                return;
            if (gameObject != null && gameObject.activeInHierarchy)
                Sleep();
            if (m_awoken)
                SendMessageTo(this, "OnDestroy");
            StopAllCoroutines();
            CancelInvoke();
            base.DestroyNow();
        }

        public static void print(object message) => Debug.Log(message);

        // ---- Coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!IsAlive || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!", this);
                return null;
            }
            var c = new Coroutine(this, routine, null);
            lock (s_coroutines)
                s_coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = FindMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!", this);
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            Coroutine c = StartCoroutine(routine);
            if (c != null)
                c.m_methodName = methodName;
            return c;
        }

        public void StopCoroutine(IEnumerator routine) => StopWhere(c => c.m_routine == routine);

        public void StopCoroutine(Coroutine routine) => StopWhere(c => c == routine);

        public void StopCoroutine(string methodName) => StopWhere(c => c.m_methodName == methodName);

        public void StopAllCoroutines() => StopWhere(c => true);

        private void StopWhere(Predicate<Coroutine> which)
        {
            List<Coroutine> stopped;
            lock (s_coroutines)
                stopped = s_coroutines.FindAll(c => c.m_owner == this && which(c));
            foreach (Coroutine c in stopped)
                c.Finish();
        }

        internal static void RemoveCoroutine(Coroutine c)
        {
            lock (s_coroutines)
                s_coroutines.Remove(c);
        }

        /// <summary>Steps each running coroutine whose wait is over in this phase of the frame.</summary>
        internal static void StepCoroutines(CoroutinePhase phase)
        {
            Coroutine[] running;
            lock (s_coroutines)
                running = s_coroutines.ToArray();
            foreach (Coroutine c in running)
                if (!c.m_done && c.ReadyIn(phase))
                    c.Step();
        }

        internal static void ClearAll()
        {
            lock (s_coroutines)
                s_coroutines.Clear();
            lock (s_invokes)
                s_invokes.Clear();
            lock (s_messages)
                s_messages.Clear();
        }

        // ---- Invoke ----

        private sealed class InvokeCall
        {
            public MonoBehaviour Owner;
            public string Name;
            public double Due;
            public float Rate;
        }

        /// <summary>Calls the named method (private ones too) after time seconds of game time.</summary>
        public void Invoke(string methodName, float time) => AddInvoke(methodName, time, -1f);

        /// <summary>
        /// A rate of zero or below is accepted in this stub: a negative rate fires once, like
        /// Invoke, and zero fires on every frame. Unity instead throws for a repeat rate that is
        /// not above 0.00001.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => AddInvoke(methodName, time, repeatRate);

        private void AddInvoke(string methodName, float time, float rate)
        {
            if (FindMethod(GetType(), methodName) == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.", this);
                return;
            }
            lock (s_invokes)
                s_invokes.Add(new InvokeCall { Owner = this, Name = methodName, Due = Time.timeAsDouble + time, Rate = rate });
        }

        public void CancelInvoke()
        {
            lock (s_invokes)
                s_invokes.RemoveAll(i => i.Owner == this);
        }

        public void CancelInvoke(string methodName)
        {
            lock (s_invokes)
                s_invokes.RemoveAll(i => i.Owner == this && i.Name == methodName);
        }

        public bool IsInvoking()
        {
            lock (s_invokes)
                return s_invokes.Exists(i => i.Owner == this);
        }

        public bool IsInvoking(string methodName)
        {
            lock (s_invokes)
                return s_invokes.Exists(i => i.Owner == this && i.Name == methodName);
        }

        /// <summary>Runs the Invoke/InvokeRepeating calls that are due; a repeating one runs at most once a frame.</summary>
        internal static void RunInvokes()
        {
            InvokeCall[] due;
            double now = Time.timeAsDouble;
            lock (s_invokes)
            {
                s_invokes.RemoveAll(i => !i.Owner.IsAlive);
                due = s_invokes.FindAll(i => i.Due <= now + 1e-7).ToArray();
                foreach (InvokeCall call in due)
                {
                    if (call.Rate < 0f)
                        s_invokes.Remove(call);
                    else
                        call.Due = Math.Max(call.Due + call.Rate, now);
                }
            }
            foreach (InvokeCall call in due)
                if (call.Owner.IsAlive)
                    SendMessageTo(call.Owner, call.Name);
        }
    }
}
