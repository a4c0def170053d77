/*
 * Tracks the span of a multiset of integers as values are added and removed. DynamicBounds1D keeps
 * one count for each integer from Min to Max in a deque, with the back end on the Min side and the
 * front end on the Max side. It grows either end on Add and trims empty ends on Remove.
 * DynamicBounds3D runs one such tracker per axis.
 */
using SeltaVel.Core.Collections;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Geometry
{
    ///<summary>
    /// This caculates the dynamic bounds of a set of 1-dimensional points.
    ///</summary>
    public class DynamicBounds1D
    {
        /// <summary>
        /// Length is inclusive. For example, values 5 and 8 give 8 - 5 + 1 = 4.
        /// </summary>
        public int Length => N > 0 ? this.Max - this.Min + 1 : 0;
        public int Min { get; private set; }
        public int Max { get; private set; }

        /// <summary>
        /// N counts values added and not yet removed, duplicates included. Once N is 0, Min and Max
        /// keep their last values.
        /// </summary>
        private int N = 0;

        private Deque<int> deque = new Deque<int>(16, false);

        public void Add(int value)
        {
            this.N++;
            // The first value opens a single slot holding count 1 and sets both bounds to that
            // value.
            if (this.N == 1) {
                this.deque.PushBack(1);
                this.Min = this.Max = value;
            } else {
                // Each step adds an empty slot at one end, so one count is kept per integer in
                // range. For example, adding 5 and then 8 gives counts 1, 0, 0, 1.
                while (value < this.Min) {
                    this.deque.PushBack(0);
                    this.Min--;
                }

                while (value > this.Max) {
                    this.deque.PushFront(0);
                    this.Max++;
                }

                ++this.deque[value - this.Min];
            }
        }

        public void Remove(int value)
        {
            // A value outside the range is logged, and nothing changes.
            if (value < this.Min || value > this.Max)
            {
                AdvLogger.LogError($"Attempted to remove at {value} which is not in [{this.Min}, {this.Max}]", LogOptions._AlertDevInGame);
            }
            else
            {
                int i = value - this.Min;
                int count = this.deque[i] - 1;
                this.deque[i] = count;
                // If the count was already zero, the removal is logged and the count is put back
                // to 0. N and the bounds stay as they were.
                if (count < 0)
                {
                    AdvLogger.LogError($"Attempted to remove at {value} which is already empty", LogOptions._AlertDevInGame);
                    this.deque[value - this.Min] = 0;
                }
                else
                {
                    this.N--;
                    // While N is above zero some count is nonzero, so both trimming loops stop. In
                    // the 5 and 8 example, removing 8 pops three slots and Max falls to 5.
                    if (this.N != 0)
                    {
                        while (this.deque.PeekBack() == 0)
                        {
                            this.Min++;
                            this.deque.PopBack();
                        }

                        while (this.deque.PeekFront() == 0)
                        {
                            this.Max--;
                            this.deque.PopFront();
                        }
                    }
                    else
                    {
                        this.deque.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Min and Max are not reset here; the next Add sets both.
        /// </summary>
        public void Clear()
        {
            this.N = 0;
            this.deque.Clear();
        }
    }

    ///<summary>
    /// This caculates the dynamic bounds of a set of 3-dimensional points.
    ///</summary>
    public class DynamicBounds3D
    {
        /// <summary>
        /// Axes are counted separately, so Remove checks only that each coordinate is present on
        /// its own axis, not that the exact point was added.
        /// </summary>
        private readonly DynamicBounds1D X = new DynamicBounds1D();
        private readonly DynamicBounds1D Y = new DynamicBounds1D();
        private readonly DynamicBounds1D Z = new DynamicBounds1D();

        public Vector3i Min => new Vector3i(this.X.Min, this.Y.Min, this.Z.Min);
        public Vector3i Max => new Vector3i(this.X.Max, this.Y.Max, this.Z.Max);

        /// <summary>
        /// Size is computed per axis, and is 0 on an axis that holds nothing.
        /// </summary>
        public Vector3i Size => new Vector3i(this.X.Length, this.Y.Length, this.Z.Length);

        public void Add(Vector3i point)
        {
            this.X.Add(point.x);
            this.Y.Add(point.y);
            this.Z.Add(point.z);
        }

        public void Add(int x, int y, int z)
        {
            this.X.Add(x);
            this.Y.Add(y);
            this.Z.Add(z);
        }

        public void Remove(Vector3i point)
        {
            this.X.Remove(point.x);
            this.Y.Remove(point.y);
            this.Z.Remove(point.z);
        }

        public void Remove(int x, int y, int z)
        {
            this.X.Remove(x);
            this.Y.Remove(y);
            this.Z.Remove(z);
        }

        public void Clear()
        {
            this.X.Clear();
            this.Y.Clear();
            this.Z.Clear();
        }
    }
}
