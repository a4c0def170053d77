/*
 * Fixed-size buffers over one array and a counter, CurrentRecord, that starts at -1 and rises on
 * every Add, so it counts adds rather than slots. Buffer fills slots in order and throws once they
 * are used up. CircularBuffer puts record n in slot n % Size, so new items overwrite the oldest,
 * and its reads turn a record number or an age back into a slot.
 */
using Newtonsoft.Json;
using System;

namespace SeltaVel.Core.Collections
{
    [Serializable]
    public abstract class AbstractBuffer <T>
    {
        public abstract void Add(T newThing);

        public T[] Buffer { get; set; }

        public int Size {get {return this.Buffer.Length;}}

        [JsonProperty]
        public int CurrentRecord { get; protected set; }

        public AbstractBuffer(int size)
        {
            this.Buffer = new T[size];
            CurrentRecord = -1;
        }
    }

    [Serializable]
    public sealed class Buffer <T> : AbstractBuffer<T>
    {
        public Buffer(int size) : base(size)
        {
        }

        public override void Add(T newThing)
        {
            // The counter moves before the check: with size 2, the third Add makes CurrentRecord 2
            // and throws.
            CurrentRecord++;

            if ((CurrentRecord >= Size))
            {
                throw new ArithmeticException("Buffer overflow");
            }

            this.Buffer[CurrentRecord] = newThing;
        }
    }

    [Serializable]
    public class CircularBuffer <T> : AbstractBuffer<T>
    {
        /// <summary>
        /// Becomes true when the last slot fills: with size 3 that is the third Add, when
        /// CurrentRecord reaches 2.
        /// </summary>
        public bool IsFull { get { return CurrentRecord >= Size - 1;}}

        public void Reset()
        {
            this.Buffer = new T[Size];
            CurrentRecord = -1;
        }

        public CircularBuffer <T> Clear()
        {
            // Leaves Size at 0, unlike Reset, which keeps the capacity; the null return lets a
            // caller drop its reference by assigning the result.
            this.Buffer = new T[0];
            CurrentRecord = -1;
            return null;
        }

        public T FindForwards(Func<T, bool> fnOk, ref int bufferPosition)
        {
            // Scans at most one lap, and before the first wrap only as many slots as records; one
            // subtraction of Size assumes bufferPosition starts in [0, Size). With size 4, two
            // records and start 3, it checks slots 3 and 0.
            var limit = Math.Min(Size, CurrentRecord + 1);

            for (var i = 0; i < limit; i++)
            {
                var pos = bufferPosition + i;

                if (pos >= Size)
                    pos -= Size;

                if (fnOk(this.Buffer[pos]))
                {
                    bufferPosition = pos;
                    return this.Buffer[pos];
                }
            }

            return default;
        }

        public int CurrentPositionInBuffer
        {
            // C# remainder keeps the sign, so before the first Add this is -1; size 3 and
            // CurrentRecord 7 give slot 1.
            get { return CurrentRecord % Size; }
        }

        public CircularBuffer(int size) : base(size)
        {
            this.Buffer = new T[size];
            CurrentRecord = -1;
        }

        public override void Add(T newThing)
        {
            CurrentRecord++;
            this.Buffer[CurrentPositionInBuffer] = newThing;
        }

        [JsonIgnore]
        public T First
        {
            get
            {
                // Once full, the oldest kept record is CurrentRecord - Size + 1: size 3 and
                // CurrentRecord 4 give record 2; before that, record 0 is still held.
                return GetByRecord(IsFull ? CurrentRecord - Size + 1 : 0);
            }
        }

        [JsonIgnore]
        public T Last
        {
            get { return GetByOffsetFromCurrent(0); }
        }

        public T GetByRecord(int record)
        {
            // Turns a record number into an age: size 3, CurrentRecord 4 and record 3 give offset
            // 1, read from slot 4 % 3 - 1 = 0. Future records, or ones Size or more behind, throw.
            return GetByOffsetFromCurrent(-(record - CurrentRecord));
        }

        public T GetByOffsetFromCurrent(int offset)
        {
            if (offset < 0)
            {
                throw new ArithmeticException("Must be a positive offset");
            }

            if (offset >= Size)
            {
                throw new ArithmeticException("The buffer does not store information this old");
            }

            var actualPosition = CurrentPositionInBuffer - offset;

            if (actualPosition < 0)
                actualPosition += Size;

            return this.Buffer[actualPosition];
        }

        public T[] OrderValues()
        {
            var toReturn = new T[Size];

            for (var i = 0; i < Size; i++)
            {
                // Starts at the slot after the newest, which once full is the oldest: size 3 and
                // CurrentRecord 4 read slots 2, 0, 1, that is records 2, 3, 4.
                toReturn[i] = this.Buffer[(CurrentRecord + 1 + i) % Size];
            }

            return toReturn;
        }

        public CircularBuffer <T> DeepCopy()
        {
            var newExtended = new CircularBuffer<T>(Size);

            newExtended.CurrentRecord = CurrentRecord;

            for (int i = 0; i < this.Buffer.Length; i++)
            {
                newExtended.Buffer[i] = this.Buffer[i];
            }

            return newExtended;
        }

        public T SearchBack(Func<T, bool> fnSelect, out int i)
        {
            for (int k = 0; k < Size; k++)
            {
                // Walks back from the newest (offset 0) and stops at the first null; a match sets
                // i to its offset, otherwise i is -1 and default comes back.
                var item = GetByOffsetFromCurrent(k);

                if (item != null)
                {
                    if (fnSelect(item))
                    {
                        i = k;
                        return GetByOffsetFromCurrent(k);
                    }
                }
                else
                {
                    break;
                }
            }

            i = -1;
            return default;
        }
    }
}
