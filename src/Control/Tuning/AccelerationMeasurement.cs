/*
 * Step test that learns how drive level maps to acceleration. Each tick, GetControlValue turns its
 * time argument into a step size and first applies drive -1 to learn the sign relation between
 * drive and acceleration. It then holds each entry of Pairs in turn while the process variable is
 * differentiated twice and the peak acceleration settles. After the last level, Pairs is sorted by
 * drive, and GetSystemModel combines it with the largest positive and negative rates seen to build
 * an AccelerationSystemModel. Subclasses only choose the drive levels and must add at least Steps
 * of them.
 */
namespace SeltaVel.Core.Control.Tuning
{
    using System.Collections.Generic;
    using System.Linq;
    using DataSources.Scales;
    using Logger;
    using Maths;
    using UnityEngine;

    public abstract class AbstractAccelerationMeasurement : IAccelerationMeasurement
    {
        /// <summary>
        /// One drive level and the acceleration measured at it.
        /// </summary>
        public class Pair
        {
            public float Drive;
            public float Acceleration;

            public Pair(float drive)
            {
                Drive = drive;
            }
        }

        private readonly Averager _averager = new Averager();
        /// <summary>
        /// Settle the peak rate while drive is ±1, one averager per direction.
        /// </summary>
        private readonly Averager _maxRateCalc = new Averager();
        private readonly Averager _minRateCalc = new Averager();
        protected readonly Differentiator _rateDifferentiator = new Differentiator();
        protected readonly Differentiator _accelDifferentiator = new Differentiator();
        private readonly TimeToDeltaTime _timeConverter = new TimeToDeltaTime();
        protected bool _done = false;
        protected float _time { get; private set; } = 0;
        protected int _index { get; private set; } = 0;
        /// <summary>
        /// Largest-magnitude acceleration seen during the polarity phase, sign kept.
        /// </summary>
        private float _maxRecordedAccelerationForPolarity = 0;

        public Polarity Polarity { get; private set; } = Polarity.Undetermined;
        public List<Pair> Pairs { get; }

        protected AbstractAccelerationMeasurement(int steps)
        {
            Steps = steps;

            // An even count is raised to the next odd one, so 4 becomes 5; this lets the
            // alternating layout have a zero level and equal counts per side.
            if (Steps % 2 == 0)
            {
                Steps += 1;
            }

            Pairs = new List<Pair>(Steps);
        }

        public int Steps { get; }

        public bool IsDone()
        {
            return _done;
        }

        public float MaximumPositiveRate { get; private set; }
        public float MaximumNegativeRate { get; private set; }

        protected void UpdateMaxRate(float rate)
        {
            // Zero rates change neither extreme; both extremes start at 0.
            if (rate > 0)
            {
                MaximumPositiveRate = Mathf.Max(MaximumPositiveRate, rate);
            }
            else if (rate < 0)
            {
                MaximumNegativeRate = Mathf.Min(MaximumNegativeRate, rate);
            }
        }

        public State GetControlValue(float processVariable, float dt, out float controlValue)
        {
            if (_done)
            {
                controlValue = 0;
                return State.Done;
            }

            // The first absolute time sample yields no step size, so that tick outputs 0 and
            // waits.
            if (_timeConverter.Convert(ref dt))
            {
                if (Polarity == Polarity.Undetermined)
                {
                    DeterminePolarity(dt, processVariable);

                    // Drive -1 is applied for the whole polarity phase.
                    controlValue = -1f;
                    return State.Working;
                }

                if (GetControlValueInternal(processVariable, dt, out controlValue) == State.Done)
                {
                    // Sorted so the drive values reach the model in ascending order.
                    Pairs.Sort((x, y) => x.Drive.CompareTo(y.Drive));

                    _done = true;

                    return State.Done;
                }

                return State.Working;
            }

            controlValue = 0;
            return State.Working;
        }

        private void DeterminePolarity(float dt, float processVariable)
        {
            _time += dt;

            if (_rateDifferentiator.Now(processVariable, dt, out var rate))
            {
                if (_accelDifferentiator.Now(rate, dt, out var d))
                {
                    if (Mathf.Abs(d) > Mathf.Abs(_maxRecordedAccelerationForPolarity))
                    {
                        _maxRecordedAccelerationForPolarity = d;
                    }

                    // Decides after more than 1 s, or once an acceleration above 50 in magnitude
                    // appears; a positive acceleration under drive -1 means Negative polarity.
                    // Time and both derivatives restart so the first level begins from fresh
                    // samples.
                    if (_time > 1 || Mathf.Abs(_maxRecordedAccelerationForPolarity) > 50)
                    {
                        Polarity = _maxRecordedAccelerationForPolarity > 0 ? Polarity.Negative : Polarity.Positive;
                        _time = 0;

                        _rateDifferentiator.Reset();
                        _accelDifferentiator.Reset();
                    }
                }
            }
        }

        protected State UpdateIndex()
        {
            // Stores the settled peak for the current level and rearms the averager; the
            // derivatives reset so the next level's differences do not span the drive change.
            Pairs[_index].Acceleration = _averager.GetAverageAndWipe();

            _rateDifferentiator.Reset();
            _accelDifferentiator.Reset();

            _index += 1;

            _time = 0;

            // Done once every one of the Steps levels has been measured.
            return _index < Steps ? State.Working : State.Done;
        }

        public AccelerationSystemModel GetSystemModel()
        {
            // Null until the test has finished.
            if (!IsDone())
                return null;

            return new AccelerationSystemModel(Pairs.Select(t => (double) t.Drive).ToArray(),
                Pairs.Select(t => (double)t.Acceleration).ToArray(),
                MaximumPositiveRate,
                MaximumNegativeRate);
        }

        protected virtual State GetControlValueInternal(float processVariable, float dt, out float controlValue)
        {
            controlValue = Pairs[_index].Drive;

            var toReturn = State.Working;

            // Rate needs two samples and acceleration three after each reset, so a level takes at
            // least three ticks before settling can start.
            if (_rateDifferentiator.Now(processVariable, dt, out var rate))
            {
                if (_accelDifferentiator.Now(rate, dt, out var a))
                {
                    if (_averager.Now(a, controlValue, Polarity, dt))
                    {
                        var cv = Mathf.Abs(controlValue);

                        // Interior levels advance as soon as the acceleration peak settles. The
                        // full levels ±1 also wait for the rate peak in the direction that drive
                        // pushes, with the averager picked by polarity.
                        if (cv < 0.999)
                        {
                            toReturn = UpdateIndex();
                        }
                        else if (controlValue == 1)
                        {
                            if (Polarity == Polarity.Positive)
                            {
                                if (_maxRateCalc.Now(rate, controlValue, Polarity, dt))
                                {
                                    toReturn = UpdateIndex();
                                }
                            }
                            else
                            {
                                if (_minRateCalc.Now(rate, controlValue, Polarity, dt))
                                {
                                    toReturn = UpdateIndex();
                                }
                            }
                        }
                        else if (controlValue == -1)
                        {
                            if (Polarity == Polarity.Positive)
                            {
                                if (_minRateCalc.Now(rate, controlValue, Polarity, dt))
                                {
                                    toReturn = UpdateIndex();
                                }
                            }
                            else
                            {
                                if (_maxRateCalc.Now(rate, controlValue, Polarity, dt))
                                {
                                    toReturn = UpdateIndex();
                                }
                            }
                        }
                    }
                }

                // Rate extremes are tracked on every tick that yields a rate, at any level.
                UpdateMaxRate(rate);
            }

            return toReturn;
        }
    }

    public class AccelerationCurveMeasurement : AbstractAccelerationMeasurement
    {
        public AccelerationCurveMeasurement(int steps) : base(steps)
        {
            // One level per point of a linear scale from -1 to 1, in scale order.
            var scale = new LinScale(-1, 1, Steps);

            for (int i = 0; i < scale.Xs.Length; i++)
            {
                Pairs.Add(new Pair((float) scale.Xs[i]));
            }
        }
    }

    public class AccelerationCurveMeasurementToggleDirection : AbstractAccelerationMeasurement
    {
        public AccelerationCurveMeasurementToggleDirection(int steps) : base(steps)
        {
            // Alternates sides, as in 0, +d, -d, +2d, -2d and so on, so the system does not drift
            // too far in one direction. Example: 5 steps gives d = 0.5.
            // Each level is divided out rather than stepped by a rounded increment, so the outer
            // levels are exactly ±1, which the full-level checks compare against.
            var pairsPerSide = (Steps - 1)  / 2;

            Pairs.Add(new Pair(0));

            for (int i = 0; i < pairsPerSide; i++)
            {
                Pairs.Add(new Pair((i + 1f) / pairsPerSide));
                Pairs.Add(new Pair(-(i + 1f) / pairsPerSide));
            }
        }
    }
}
