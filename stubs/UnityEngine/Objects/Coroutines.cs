// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal enum CoroutinePhase
    {
        Fixed,
        Update,
        EndOfFrame
    }

    public partial class YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine. The FrameDriver steps it once a frame after Update: `yield return null`
    /// (or any other value) waits one frame, WaitForSeconds counts Time.time, an AsyncOperation waits
    /// until isDone, a CustomYieldInstruction while keepWaiting, a yielded IEnumerator runs nested,
    /// a yielded Coroutine waits for that one to finish; WaitForFixedUpdate / WaitForEndOfFrame
    /// resume after the fixed step / at the end of the frame.
    /// </summary>
    public sealed partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal string m_methodName;
        internal bool m_done;
        private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        private object m_wait;
        private double m_resumeAt;
        private int m_yieldFrame;
        private List<Coroutine> m_waiters;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner;
            m_routine = routine;
            m_methodName = methodName;
            m_stack.Push(routine);
        }

        internal bool ReadyIn(CoroutinePhase phase)
        {
            if (m_wait is WaitForFixedUpdate)
                return phase == CoroutinePhase.Fixed;
            if (m_wait is WaitForEndOfFrame)
                return phase == CoroutinePhase.EndOfFrame;
            if (m_wait is Coroutine)
                return false; // resumed by the coroutine it waits for
            if (phase != CoroutinePhase.Update || Time.frameCount <= m_yieldFrame)
                return false;
            if (m_wait is WaitForSeconds seconds)
                return Time.timeAsDouble >= m_resumeAt - 1e-7;
            if (m_wait is AsyncOperation operation)
                return operation.isDone;
            return true;
        }

        /// <summary>Runs the routine up to its next yield.</summary>
        internal void Step()
        {
            m_wait = null;
            while (!m_done)
            {
                if (!m_owner.IsAlive)
                {
                    Finish();
                    return;
                }
                IEnumerator top = m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, m_owner);
                    Finish();
                    return;
                }
                if (m_done)
                    return;
                if (!moved)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0)
                        Finish();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    m_stack.Push(nested);
                    continue;
                }
                if (yielded is Coroutine other)
                {
                    if (other.m_done)
                        continue;
                    (other.m_waiters = other.m_waiters ?? new List<Coroutine>()).Add(this);
                }
                m_wait = yielded;
                m_yieldFrame = Time.frameCount;
                if (yielded is WaitForSeconds wait)
                    m_resumeAt = Time.timeAsDouble + wait.m_seconds;
                return;
            }
        }

        /// <summary>Ends (or stops) the coroutine and resumes those waiting for it.</summary>
        internal void Finish()
        {
            if (m_done)
                return;
            m_done = true;
            MonoBehaviour.RemoveCoroutine(this);
            if (m_waiters != null)
                foreach (Coroutine waiter in m_waiters.ToArray())
                    if (!waiter.m_done)
                        waiter.Step();
        }
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed partial class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>Waits while keepWaiting is true, checked once a frame (it runs as a nested routine).</summary>
    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    /// <summary>
    /// An operation that finishes later. Derived stand-ins (ResourceRequest...) call Complete() when
    /// their work is done: isDone turns true and progress 1 (SetProgress sets it before).
    /// </summary>
    public partial class AsyncOperation : YieldInstruction
    {
        private bool m_isDone;
        private float m_progress;

        public bool isDone => m_isDone;

        public float progress => m_isDone ? 1f : m_progress;

        public int priority { get; set; }

        internal void SetProgress(float value) => m_progress = value;

        internal void Complete()
        {
            if (m_isDone)
                return;
            m_isDone = true;
            m_progress = 1f;
        }
    }
}
