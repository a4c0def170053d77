/*
 * Queues callbacks from producer threads and runs them in batches on a consumer thread, using two
 * fixed-size arrays as alternating banks. Add reserves a slot in the bank being written by
 * advancing that bank's index with a compare-and-swap, then stores the item only if the slot is
 * empty. Perform flips the banks so new items go to the other array, then runs every item in the
 * bank it just left through the abstract Do and clears each slot. The subclasses supply Do for
 * delegates and ICallback objects and log exceptions instead of letting them escape.
 */
using System;
using System.Threading;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading.Callbacks;

namespace SeltaVel.Core.Collections
{
    /// <summary>
    ///     This is intended to be used with _only_ two threads, however this isn't enforced because that's no fun.
    /// </summary>
    public abstract class CallbackCollection<T> where T : class
    {
        private readonly T[] _arrayA;
        private readonly T[] _arrayB;

        /// <summary>
        /// Selects which bank Add writes to; Perform flips it, and Count reports the write index of
        /// the selected bank.
        /// </summary>
        private bool _writingToBankA;

        public CallbackCollection(int capacity)
        {
            _arrayA = new T[capacity];
            _arrayB = new T[capacity];
        }

        public int Count => _writingToBankA ? _writeIndexA : _writeIndexB;

        private int _writeIndexA = 0;
        private int _writeIndexB = 0;

        public void Add(T toAdd)
        {
            int insertionPoint;
            if (_writingToBankA)
            {
                while (true)
                {
                    while (!IncrementIndexA(out insertionPoint)){}

                    // A slot can still hold an item a previous Perform pass has not cleared; the
                    // compare-and-swap refuses to overwrite it, and the loop reserves the next
                    // index instead.
                    if (Interlocked.CompareExchange(ref _arrayA[insertionPoint], toAdd, null) == null)
                        break;
                }
            }
            else
            {
                while (true)
                {
                    while (!IncrementIndexB(out insertionPoint)){}

                    if (Interlocked.CompareExchange(ref _arrayB[insertionPoint], toAdd, null) == null)
                        break;
                }
            }
        }

        private bool IncrementIndexA(out int now)
        {
            now = _writeIndexA;
            // Succeeds only if no other thread advanced the index between the read and the
            // exchange; on failure the caller retries with a fresh read.
            return Interlocked.CompareExchange(ref _writeIndexA, now + 1, now) == now;
        }

        private bool IncrementIndexB(out int now)
        {
            now = _writeIndexB;
            return Interlocked.CompareExchange(ref _writeIndexB, now + 1, now) == now;
        }

        public void Perform()
        {
            if (_writingToBankA && _writeIndexA == 0)
                return;
            if (!_writingToBankA && _writeIndexB == 0)
                return;

            int i = 0;
            if (_writingToBankA)
            {
                var wantedForNewCount = _writeIndexB;
                // Resets the bank that is about to become the write bank, so its next Add starts
                // at slot 0.
                if (Interlocked.CompareExchange(ref _writeIndexB, 0, wantedForNewCount) != wantedForNewCount)
                    Console.WriteLine("WFT");
                _writingToBankA = false;

                // The scan runs up to ten slots past the write index, capped at the array length,
                // so occupied slots just beyond that index are also run.
                while (i < _writeIndexA + 10 && i < _arrayA.Length)
                {
                    var toDo = _arrayA[i];
                    // A null slot below the write index was reserved by Add but not yet filled; it
                    // is logged and left for a later pass.
                    if (toDo != null)
                    {
                        Do(toDo);
                        // Clears the slot only if it still holds the item just run, which empties
                        // it for reuse by Add.
                        SetArrayAToNull(i, toDo);
                    }
                    else
                        if (i < _writeIndexA)
                        Console.WriteLine($"Reader index {i} of {_writeIndexA} in bank A empty- will do job in future.");

                    i++;
                }
            }
            else
            {
                var wantedForNewCount = _writeIndexA;
                if (Interlocked.CompareExchange(ref _writeIndexA, 0, wantedForNewCount) != wantedForNewCount)
                    Console.WriteLine($"WFT");
                _writingToBankA = true;


                while (i < _writeIndexB + 10 && i < _arrayB.Length)
                {
                    var toDo = _arrayB[i];
                    if (toDo != null)
                    {
                        Do(toDo);
                        SetArrayBToNull(i, toDo);
                    }
                    else
                        if (i < _writeIndexB)
                        Console.WriteLine($"Reader index {i} of {_writeIndexB} in bank B empty- will do job in future.");
                        
                    i++;
                }
            }
        }

        protected abstract void Do(T theThing);

        private void SetArrayA(int index, T toSet)
        {
            Interlocked.Exchange(ref _arrayA[index], toSet);
        }

        private void SetArrayB(int index, T toSet)
        {
            Interlocked.Exchange(ref _arrayB[index], toSet);
        }

        private void SetArrayAToNull(int index, T toNullOut)
        {
            Interlocked.CompareExchange(ref _arrayA[index], null, toNullOut);
        }

        private void SetArrayBToNull(int index, T toNullOut)
        {
            Interlocked.CompareExchange(ref _arrayB[index], null, toNullOut);
        }
    }

    public class CallbackCollectionICallback : CallbackCollection<ICallback>
    {
        public CallbackCollectionICallback(int capacity) : base(capacity) { }

        protected override void Do(ICallback theThing)
        {
            // Catching here means one throwing callback is logged rather than escaping Perform,
            // which would skip clearing its slot and running the rest of the bank.
            try
            {
                theThing.Do();
            }
            catch (Exception e)
            {
                AdvLogger.LogException(
                    $"Unhandled exception caught in {nameof(CallbackCollectionICallback)} when executing \"{theThing}.Do()\"",
                    e, LogOptions._AlertDevInGame);
            }
        }
    }

    public class CallbackCollectionAction : CallbackCollection<Action>
    {
        public CallbackCollectionAction(int capacity) : base(capacity) { }

        protected override void Do(Action theThing)
        {
            try
            {
                theThing();
            }
            catch (Exception e)
            {
                AdvLogger.LogException("Unhandled exception in executing action of CallbackCollectionAction", e,
                    LogOptions._AlertDevInGame);
            }
        }
    }
}
