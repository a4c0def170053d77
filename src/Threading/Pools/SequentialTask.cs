/*
 * Runs up to ten tasks in slot order as one job registered in a single phase. It adds itself to
 * the phase when its first task arrives and removes itself when the last task is removed or
 * Destroy runs. Its latch makes a second caller of Perform wait until the running pass ends, so
 * passes never overlap. After Destroy, Perform, AddTask and RemoveTask do nothing.
 */
using System;
using SeltaVel.Core.Logger;
using SeltaVel.Profiling;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Pools
{
    public class SequentialTask : IThreadTask
    {
        private static readonly int _sequenceLength = 10;
        private readonly bool _finishByEndOfFrame;
        private readonly IThreadTask[] _sequence = new IThreadTask[_sequenceLength];
        private readonly IJoinedLatch _latch = new JoinedLatchWaitAndJoin();
        private ThreadPhase _phase = null;
        private bool _added = false;
        private bool _active = true;


        public SequentialTask(ThreadPhase p, bool finishByEndOfFrame)
        {
            _phase = p;
            _finishByEndOfFrame = finishByEndOfFrame;
        }

        public virtual bool HasToBeFinishedAtTheEndOfThePhase => false;
        /// <summary>
        /// When true, ThreadPooler counts this sequence and waits for it before the next frame
        /// starts.
        /// </summary>
        public virtual bool HasToBeFinishedAtTheEndOfTheFrame => _finishByEndOfFrame;

        public void Perform(ITimeStep dt)
        {
            if (!_active) return;
            // This timing includes the wait for the latch; the inner timing covers only the run.
            float s2 = P.Active ? AbstractModule<ThreadProfile>.Instance.SequencesWithWait.Start() : -1;
            if (_latch.NotJoinedThenJoin())
            {
                float s = P.Active ? AbstractModule<ThreadProfile>.Instance.Sequences.Start() : -1;
                try
                {
                    for (int i = 0; i < _sequenceLength; i++)
                    {
                        // Empty slots are skipped, so if only slots 0 and 5 are filled they run in
                        // that order with no gap.
                        _sequence[i]?.Perform(dt);
                    }
                }
                finally
                {
                    if (P.Active) AbstractModule<ThreadProfile>.Instance.Sequences.Finish(s);
                    _latch.Finished();
                }
            }
            if (P.Active) AbstractModule<ThreadProfile>.Instance.SequencesWithWait.Finish(s2);
        }

        public void Destroy()
        {
            _active = false;

            // _added is false only when every slot is already null, so returning early leaves
            // nothing to clear.
            if (!_added) return;
            _phase.RemoveJob(this);
            _added = false;

            for (int i = 0; i < _sequenceLength; i++)
            {
                _sequence[i] = null;
            }
        }

        public void AddTask(int index, IThreadTask task)
        {
            // The range check comes before the _active check, so a bad index throws even after
            // Destroy.
            if (index >= _sequenceLength || index < 0)
            {
                throw new IndexOutOfRangeException($"index should be less than in range 0->{_sequenceLength - 1}");
            }

            if (_active == false) return;

            if (_sequence[index] != null)
            {
                throw new InvalidOperationException("Tried to overwrite an existing task in the sequence");
            }

            _sequence[index] = task;
            if (!_added)
            {
                _added = true;
                _phase.AddJob(this);
            }
        }

        public void RemoveTask(IThreadTask task)
        {
            if (_active == false) return;

            var wasOneApartFromTheNull = false;
            var foundTask = false;

            for (int i = 0; i < _sequenceLength; i++)
            {
                // Clears every slot holding this task, then notes whether any other slot is still
                // filled.
                if (_sequence[i] == task) { _sequence[i] = null; foundTask = true; }
                if (_sequence[i] != null) wasOneApartFromTheNull = true;
            }

            //If we got all the way round and there were no tasks then we remove ourselves from the job list
            if (!wasOneApartFromTheNull)
            {
                if (_added)
                {
                    _phase.RemoveJob(this);
                    _added = false;
                }
            }
            // Thrown only after the unregistering step, so an empty sequence leaves its phase even
            // when the task was not found.
            if (!foundTask) throw new InvalidOperationException("Tried to remove a task that did not exist");
        }
    }
}
