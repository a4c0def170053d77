/*
 * Holds a struct value so that each write goes into a pooled Ref object instead of overwriting the
 * one readers may still hold. Every SafeValue<T> with the same T shares two static pools: writes
 * take Refs from the active pool in sequence, while the fallow pool is left untouched. On a reset
 * cycle, the fallow pool absorbs the Refs created since its last reset, each SafeValue moves its
 * current Ref to the front of that pool so it is not handed out again, and the two pools swap. As
 * a result, a Ref is not rewritten before the end of the cycle after the one in which it was
 * handed out.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading
{
    public class SafeValue
    {
        public const float RESET_PERIOD = 2f;
    }

    public class SafeValue<T> where T:struct
    {
        #region fields and properties
        /// <summary>
        /// Static per closed generic type: _pool hands out Refs, and _fallowPool rests until the
        /// next reset.
        /// </summary>
        protected static SafePool _pool;
        protected static SafePool _fallowPool;

        protected Ref _current = null;
        /// <summary>
        /// True only while the constructor's first SetNewValue runs, when _current is still null;
        /// after that, a null _current is logged and the write is dropped.
        /// </summary>
        protected readonly bool _ignoreNullRef = true;
        private readonly Stopwatch _watch = new Stopwatch();
        protected static volatile bool _isResetting;

        /// <summary>
        /// A reader that has already fetched a Ref keeps a stable value, because later writes in
        /// the same cycle take other slots.
        /// </summary>
        public T Value => _current.Value;
        #endregion

        #region static constructors
        static SafeValue()
        {
            _pool = new SafePool();
            _fallowPool = new SafePool();
            _isResetting = false;

            // The reset depends on this order: PreResetSafeValuesEvent, then each instance's
            // Reset, then PostResetSafeValuesEvent. The fallow index must be back at 0 before
            // ReAdd packs the current Refs, and the swap must come last.
            GameEvents.PreResetSafeValuesEvent.RegWithEvent(PreReset);
            GameEvents.PostResetSafeValuesEvent.RegWithEvent(PostReset);
        }
        #endregion

        #region constructors
        public SafeValue() : this(default(T)) {}
        public SafeValue(T initValue)
        {
            // Clear unregisters this; after that, this instance's current Ref is no longer
            // protected on later cycles.
            GameEvents.ResetSafeValuesEvent.RegWithEvent(Reset);
            SetNewValue(initValue);
            _ignoreNullRef = false;
        }
        #endregion

        #region public methods
        public void Clear()
        {
            GameEvents.ResetSafeValuesEvent.UnregWithEvent(Reset);
        }

        #endregion

        private static void PreReset()
        {
            _isResetting = true;
            _fallowPool.Reset();
        }

        private void Reset()
        {
            _fallowPool.ReAdd(_current);
        }
        
        private static void PostReset()
        {
            var swap = _pool;
            _pool = _fallowPool;
            _fallowPool = swap;

            _isResetting = false;
        }

        
        public void SetNewValue(T value)
        {
            if (_current == null && !_ignoreNullRef)
            {
                AdvLogger.LogError($"Setting a 'null' 'SafeValue<{typeof(T).Name}>._current', it should never happen", LogOptions._AlertDevInGame);
                return;
            }
            
            _current = _pool.SetNewRef(value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public class SafePool
        {
            protected List<Ref> _pooledElements = new List<Ref>();
            protected ConcurrentStack<Ref> _newElements = new ConcurrentStack<Ref>();
            protected int _nextPoolIndex = 0;

            public Ref SetNewRef(T value)
            {
                Ref next = null;
                // An atomic increment gives each caller a distinct slot; for example, the third
                // call in a cycle gets index 2. Past the end of the list, a new Ref is created and
                // kept aside until the next Reset.
                var index = Interlocked.Increment(ref _nextPoolIndex) - 1;

                if (index < _pooledElements.Count)
                {
                    next =_pooledElements[index];
                    if (next == null)
                    {
                        AdvLogger.LogError($"A 'null' ref was found in the 'SafeValue<{typeof(T).Name}>' pool", LogOptions._AlertDevInGame);
                    }
                }
                else
                {
                    next = new Ref();
                    _newElements.Push(next);
                }

                next.Value = value;

                return next;
            }

            public void Reset()
            {
                _nextPoolIndex = 0;
                // New Refs join the list here and can be reused the next time this pool is active.
                _pooledElements.Capacity = _pooledElements.Count + _newElements.Count;

                foreach (var element in _newElements)
                {
                    if (element != null)
                        _pooledElements.Add(element);
                    else
                    {
                        AdvLogger.LogError($"A 'null' element has been found in the 'SafeValue<{typeof(T).Name}>' pool", LogOptions._AlertDevInGame);
                    }
                }
                
                _newElements.Clear();
            }

            public void ReAdd(Ref currentRef)
            {
                if (currentRef == null)
                    return;
                
                // A Ref that is not in this pool's list, such as one handed out by the other pool
                // in the last cycle, needs no packing, because this pool never hands it out.
                var currentIndex =_pooledElements.IndexOf(currentRef);

                if (currentIndex < 0)
                {
                    return;
                }
                    
                // Swaps the current Ref into the next front slot so that slots below the index
                // hold only live Refs. For example, live Refs at 2 and 3 end up at 0 and 1, the
                // index stops at 2, and later writes start from slot 2.
                var index = Interlocked.Increment(ref _nextPoolIndex) - 1;

                if (index < _pooledElements.Count)
                {
                    var fallowRef = _pooledElements[index];
                    _pooledElements[index] = currentRef;
                    _pooledElements[currentIndex] = fallowRef;
                }
                else
                {
                    AdvLogger.LogError($"Pool not large enough while resetting SafeValue<{typeof(T).Name}>, it should never happen.", LogOptions._AlertDevInGame);
                    // Undoes the increment so the index stays at the pool size.
                    Interlocked.Decrement(ref _nextPoolIndex);
                }
            }
        }

        public class Ref
        {
            public T Value;

            public override string ToString()
            {
                return Value.ToString();
            }
        }
    }
}
