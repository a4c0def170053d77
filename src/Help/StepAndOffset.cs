/*
 * Visits every step-th index of a collection from a random start. Generate sets step to number
 * divided by numberToRun, floored, and each While call advances by step until the index reaches
 * number.
 */
using System.Diagnostics;
using UnityEngine;

namespace SeltaVel.Core.Help
{
    public struct StepAndOffset : ISampling
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly float _step;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int _offset;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int number;

        private int _counter;

        public static ISampling Generate(int number, int numberToRun)
        {
            int step;
            int offset;

            if (number > numberToRun)
            {
                step = Mathf.FloorToInt(number/(float)numberToRun);
                offset = Aux.Rnd.Next(0, step);
            }
            else
            {
                // With no more objects than wanted, step 1 and offset 0 visit every index from 0
                // to number minus one.
                step = 1;
                offset = 0;
                numberToRun = number;
            }

            return new StepAndOffset(step, offset, number);
        }

        public float Step
        {
            get { return _step; }
        }

        public int Offset
        {
            get { return _offset; }
        }

        public int NumberOfObjectsInCollection
        {
            get { return number; }
        }

        private StepAndOffset( int step, int offset, int number)
        {
            _step = step;
            _offset = offset;
            // Starting one step before the offset makes the first While call return the offset
            // itself. Example: number 10, numberToRun 3 gives step 3; offset 2 yields 2, 5, 8,
            // then 11 ends the walk.
            _counter = offset-step;
            this.number = number;
        }

        public bool While(out int counter)
        {
            _counter +=(int) Step;

            counter = _counter;

            if (_counter < NumberOfObjectsInCollection)
            {
                return true;
            }
            return false;
        }
    }
}
