using System.Collections.Concurrent;
using System.Collections.Generic;

namespace SeltaVel.Core.Timing
{
    /// <summary>
    /// Holds delayed functions and advances them each tick. Additions are queued and only join the
    /// list at the next tick or at clean-up.
    /// </summary>
    public class DelayedFunctionCaller<T> where T : ITimer
    {
        private List<DelayedFunction<T>> _fns = new List<DelayedFunction<T>>();

        //we need a concurrent queue here because the add and complete operations are split into different threads, so
        //if we didn't do this we'd have non-thread safe array modification problems
        private ConcurrentQueue<DelayedFunction<T>> _fnsToAdd = new ConcurrentQueue<DelayedFunction<T>>();

        //add a delayed function - it's stored in a seperate list
        public void Add(DelayedFunction<T> fn)
        {
            _fnsToAdd.Enqueue(fn);
        }

        //remove one - this just tells the function to remove itself
        public void Remove(DelayedFunction<T> fn)
        {
            fn.Remove();
        }

        //check if any functions are ready to be called
        public void PassageOfTIme(T t)
        {
            // Queued additions are drained first, so a function added since the last tick is
            // advanced in this same tick.
            CompleteList();
            
            int i;
            int count = _fns.Count;
            for (i = 0; i < count; i++)
            {
                //advance those functions
                if (_fns[i].PassageOfTime(t))
                {
                    //and if .PassageOfTime returns true, remove it
                    _fns.RemoveAt(i);
                    i--; //go back one to make sure we don't skip any functions
                    count--; //just saving us one property access per iteration
                }
                
            }
        }

        //add any functions in the 'toAddList' to the list (done seperately in case we're running over an enumeberable)
        private void CompleteList()
        {
            // Null entries are dropped here and never stored.
            while (_fnsToAdd.TryDequeue(out DelayedFunction<T> result))
            {
                if (result != null)
                {
                    _fns.Add(result);
                }
            }
        }

        //pass forward the real time that has elapsed since this was last called
        //bascially just a wrapper around PassageOfTime using the cached real time since start up

        private float _lastRealTime;
        public void PassageOfRealTime(T timer)
        {
            float nowTime = GameTimer.Instance.RealTimeSinceStartUpCache;
            // The first call has no earlier reading, so it passes a delta of zero instead of the
            // whole time since start-up.
            float delta = _lastRealTime > 0 ? nowTime - _lastRealTime : 0;

            timer.DeltaTime = delta;

            _lastRealTime = nowTime;

            PassageOfTIme(timer);
        }

        /// <summary>
        /// Queued functions are drained first, so they are cleaned too, and nothing remains in
        /// either collection afterwards.
        /// </summary>
        public void CleanUp()
        {
        //move all those functions to add to the existing list for simplicity
        CompleteList();

        foreach (var fn in _fns)
        {
            fn.CleanUp();
        }
        _fns.Clear();
    }
    }

}
