/*
 * Keeps a process-wide map from any key object to a SequentialTask and forwards calls to it under
 * one static lock. A sequence must be made with GenerateSequence before AddTask. A duplicate key
 * on generate, a missing key on destroy and a missing key on add all throw, while RemoveTask with
 * an unknown key does nothing.
 */
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Threading.Pools
{
    public static class SequentialTaskStore
    {
        public static readonly object LOCK = new object();
        public static Dictionary<object, SequentialTask> _sequenceDictionary = new Dictionary<object, SequentialTask>();
        public static int SequenceCount => _sequenceDictionary.Count;

        public static void Wipe()
        {
            lock (LOCK)
            {
                // Entries are forgotten without calling Destroy, so a sequence already registered
                // in a phase stays in that phase's job list.
                _sequenceDictionary.Clear();
            }
        }

        /// <summary>
        /// Creates a sequence of tasks
        /// </summary>
        public static void GenerateSequence(ThreadPhase p, object sequenceIdentifier, bool finishByEndOfFrame = true)
        {
            lock (LOCK)
            {
                if (!_sequenceDictionary.TryGetValue(sequenceIdentifier, out _))
                {
                    // Creating the sequence does not register it with the phase; that happens when
                    // its first task is added.
                    var sequence = new SequentialTask(p, finishByEndOfFrame);
                    _sequenceDictionary.Add(sequenceIdentifier, sequence);
                }
                else
                {
                    throw new InvalidOperationException($"Sequence {sequenceIdentifier} already exists");
                }
            }
        }

        public static void DestroySequence(object sequenceIdentifier)
        {
            lock (LOCK)
            {
                if (_sequenceDictionary.TryGetValue(sequenceIdentifier, out var sequence))
                {
                    // Destroy unregisters the sequence from its phase before the entry is dropped.
                    sequence.Destroy();
                    _sequenceDictionary.Remove(sequenceIdentifier);
                }
                else
                {
                    throw new InvalidOperationException($"No sequence found for {sequenceIdentifier}");
                }
            }
        }

        public static void AddTask(object sequenceIdentifier, int index, IThreadTask task)
        {
            lock (LOCK)
            {
                if (_sequenceDictionary.TryGetValue(sequenceIdentifier, out var sequence))
                {
                    sequence.AddTask(index, task);
                }
                else
                {
                    throw new KeyNotFoundException($"No sequence created for {sequenceIdentifier}");
                }
            }
        }

        public static void RemoveTask(object sequenceIdentifier, IThreadTask task)
        {
            lock (LOCK)
            {
                if (_sequenceDictionary.TryGetValue(sequenceIdentifier, out var sequence))
                {
                    // The sequence itself still throws if the task is not in it.
                    sequence.RemoveTask(task);
                }
            }
        }
    }
}
