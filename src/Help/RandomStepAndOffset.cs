/*
 * Walks indexes below a collection size with random gaps. Generate sets the mean gap to number
 * divided by numberToRun, floored, or to 1 when there are no more objects than wanted. Each While
 * call then returns the next index until it reaches number.
 */
using System.Diagnostics;
using UnityEngine;

namespace SeltaVel.Core.Help
{
    public struct RandomStepAndOffset : ISampling
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly float _step;

        private int _counter;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int number;

        public float Step
        {
            get { return _step; }
        }

        public int NumberOfObjectsInCollection
        {
            get { return number; }
        }

        public static ISampling Generate(int number, int numberToRun)
        {
            //Max iterations will be ~2 x the expected number to be run.
            int step;
            int offset;

            if (number > numberToRun)
            {
                step = (Mathf.FloorToInt(number/(float)numberToRun));
                offset = RndInt(0,step-1);                
            }
            else
            {
                step = 1;
                offset = 0;
                numberToRun = number;
            }

            return new RandomStepAndOffset(step, offset, number);
        }

        private RandomStepAndOffset(int step, int offset, int number)
        {
            _step = step;
            this.number = number;
            // Starting below zero makes the first While call keep adding gaps until the counter is
            // non-negative; with step 1 it stops at exactly 0.
            _counter = -100;
        }

        private static int RndInt(int minPossible, int maxPossible)
        {
            return Aux.Rnd.Next(minPossible, maxPossible + 1);
        }

        public bool While(out int counter)
        {   for(var b = true; _counter < 0 | b; b = false)
            _counter += RndInt(1, (int)(Step * 2 - 1));

            counter = _counter;

            if (_counter < NumberOfObjectsInCollection)
            {
                return true;
            }
            return false;
        }


        
    }
}
