using System;

//The general idea here is to provide a system for calling functions in an update loop at a certain interval

//this is a pretty general class - the type parameter expects a datatype which implements interface ITimer
//that is to say a value with a property called 'DeltaTime'

namespace SeltaVel.Core.Timing
{
    /// <summary>
    /// Accumulates delta time and calls the delegate whenever the total reaches Period. Each call
    /// receives a timer built for one whole period.
    /// </summary>
    public class DelayedFunction<T> where T : ITimer
    {
        /// <summary>
        /// Holds the delegate to call
        /// </summary>
        public Action<T> FunctionToCall { get; set; }
        /// <summary>
        /// How many seconds between calls
        /// </summary>
        public float Period { get; set; }
        /// <summary>
        /// How many times we want to call the function in total. If -1, call infinitely it'll keep doing it until it's removed
        /// </summary>
        public int TimesToCall
        {
            get => _timesToCall;
            set => _timesToCall = value;
        }
        /// <summary>
        /// How many times we've already called it
        /// </summary>
        public int TimesCalled { get; private set; }

        /// <summary>
        /// If true, the callback period is now done/finished
        /// </summary>
        public bool CallCycleCompleted => TimesToCall > -1 && !(TimesCalled < TimesToCall);

        /// <summary>
        /// Period for the first time you want this called. Useful if you want to vary call period for particular cases
        /// </summary>
        public float FirstCallPeriod { get; set; }


        private int _timesToCall = -1;

        private float _timer = 0;

        private bool _isToRemove = false;

        public DelayedFunction(Action<T> fnToCall, float period)
        {
            FunctionToCall = fnToCall;
            Period = period;
        }

        public DelayedFunction()
        { }

        //mark it for removal
        public void Remove()
        {
            _isToRemove = true;
        }

        //call me to advance time
        public bool PassageOfTime(T t)
        {
            // A function marked for removal reports itself done without advancing, and that is how
            // the caller drops it.
            if (_isToRemove)
            {
                return true;
            }

            _timer += t.DeltaTime;

            //this bit can be used to alter the first call period. If you want to vary your call period in a cycle,
            //this is done by setting "FirstCallPeriod" to something greater than 0
            //...or alternatively inherit this class and create a new property and new logic

            if (FirstCallPeriod != 0)
            {
                // This early call does not count toward TimesCalled. Because it resets the timer,
                // the regular check below cannot also fire in the same tick for a positive Period.
                if (_timer >= FirstCallPeriod)
                {
                    FirstCallPeriod = 0;
                    _timer = 0;

                    //we get the actual agregate timer, ready for when we need it again
                    FunctionToCall((T)t.MakeAgregateTimer(Period));
                    
                }
            }

            // The call comes as soon as Period has passed: with Period 1 and deltas of 0.5, on the
            // second tick.
            if (_timer >= Period)
            {
                TimesCalled++;

                // Subtracting keeps the overshoot, so later calls stay on the period grid. A large
                // delta still fires only once per tick.
                _timer -= Period;

                //method to trigger now we've collected a number of delta time values totatling seconds
                FunctionToCall((T)t.MakeAgregateTimer(Period));

                // With TimesToCall at -1 this stays false, so only Remove ends the cycle.
                return CallCycleCompleted;
            }

            return false;
        }

        public void CleanUp()
        {
            // Drops the delegate reference so its target can be released.
            FunctionToCall = null;
        }

    }

}
