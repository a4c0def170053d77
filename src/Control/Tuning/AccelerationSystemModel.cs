/*
 * Plant model built from a measured drive-to-acceleration curve. Update looks up the acceleration
 * for a drive, reduces it as rate nears the measured top rate in that direction, then advances
 * rate and position. EstimateRampTime runs the same model at full drive to time a move from rest.
 */
namespace SeltaVel.Core.Control.Tuning
{
    using System;
    using Help;
    using Maths;
    using UnityEngine;

    public class AccelerationSystemModel : AbstractSystemModel
    {
        private readonly float _maximumPositiveRate;
        private readonly float _maximumNegativeRate;
        private readonly Interpolation _accelerationCurve;

        public AccelerationSystemModel(double[] controlValues, double[] accelerations,
            float maximumPositiveRate, float maximumNegativeRate)
        {
            // Rate limits are at least 1 in magnitude and forced to the right sign, so the
            // division below is never by zero; a measured 0.3 becomes 1.
            _maximumPositiveRate = Math.Max(1, Math.Abs(maximumPositiveRate));
            _maximumNegativeRate = Math.Min(-1, -Math.Abs(maximumNegativeRate));

            _accelerationCurve = new Interpolation(controlValues, accelerations);
        }

        public override void Update(SystemState state, float controlValue, float dt)
        {
            if (controlValue > 1 || controlValue < -1)
            {
                throw new ArithmeticException("Control value should be between -1 and 1.");
            }

            var acceleration = (float)_accelerationCurve.InterpolateAt(controlValue);

            acceleration = ModulateAccelerationByRate(acceleration, state.Rate);

            state.Acceleration = acceleration;

            // Rate updates first, and position then uses the new rate.
            state.Rate += acceleration * dt;
            state.Position += state.Rate * dt;
        }

        private float ModulateAccelerationByRate(float acceleration, float rate)
        {
            if (acceleration > 0)
            {
                // With a limit of 10, a rate of 5 halves the acceleration and a rate of 10 or more
                // cancels it. A rate opposing the acceleration leaves it whole, because the ratio
                // clamps to 0.
                acceleration *= 1 - Clamping.Clamp01(rate / _maximumPositiveRate);
            }
            else if (acceleration < 0)
            {
                acceleration *= 1 - Clamping.Clamp01(rate / _maximumNegativeRate);
            }

            return acceleration;
        }

        public override float EstimateRampTime(float rampingPoint)
        {
            // Fixed 0.05 s steps from rest, capped at 100 s; if the strongest acceleration cannot
            // move position toward the target, the loop ends at the cap.
            var simulationDt = 0.05f;

            if (rampingPoint > 0)
            {
                var position = 0f;
                var rate = 0f;
                var acceleration = 0f;

                var time = 0f;

                // Uses the stronger of the two full-drive accelerations in the wanted direction.
                var maxAcc = Mathf.Max((float) _accelerationCurve.InterpolateAt(-1), (float) _accelerationCurve.InterpolateAt(1));

                while (position < rampingPoint && time < 100)
                {
                    acceleration = ModulateAccelerationByRate(maxAcc, rate);

                    rate += acceleration * simulationDt;
                    position += rate * simulationDt;

                    time += simulationDt;
                }

                return time;
            }

            if (rampingPoint < 0)
            {
                var position = 0f;
                var rate = 0f;
                var acceleration = 0f;

                var time = 0f;

                var maxAcc = Mathf.Min((float)_accelerationCurve.InterpolateAt(-1), (float)_accelerationCurve.InterpolateAt(1));

                while (position > rampingPoint && time < 100)
                {
                    acceleration = ModulateAccelerationByRate(maxAcc, rate);

                    rate += acceleration * simulationDt;
                    position += rate * simulationDt;

                    time += simulationDt;
                }

                return time;
            }

            // A ramping point of 0 needs no time.
            return 0;
        }


    }
}
