/*
 * Peak tracker that reports when a measured value has stopped growing. The drive sign, flipped
 * unless polarity is Positive, decides whether the largest or the most negative value is followed.
 * Now returns true once no new peak has appeared for more than 0.05 s, and GetAverageAndWipe hands
 * back the peak and rearms for the next level.
 */
namespace SeltaVel.Core.Control.Tuning
{
    using UnityEngine;

    public class Averager
    {
        private bool _needsReset = true;
        private float _k = 1.1f;
        private float _dwellTime = 0;
        private float _dwellTimeRequired = 0.05f;
        private float _cachedValue = 0;


        public bool Now(float acceleration, float controlValue, Polarity polarity, float dt)
        {
            controlValue *= (polarity == Polarity.Positive) ? 1f : -1;

            if (_needsReset)
            {
                _needsReset = false;

                // Starting from an infinity of the opposite sign makes the first sample always
                // become the peak.
                if (controlValue > 0)
                {
                    _cachedValue = float.NegativeInfinity;
                }
                else if (controlValue < 0)
                {
                    _cachedValue = float.PositiveInfinity;
                }
                else
                {
                    _cachedValue = 0;
                }
            }

            if (controlValue > 0)
            {
                // A new value must beat the peak by the factor 1.1 to count; with a peak of 10,
                // only values above 11 restart the dwell timer.
                if (acceleration > _cachedValue * _k)
                {
                    _cachedValue = acceleration;
                    _dwellTime = 0;
                }
                else
                {
                    _dwellTime += dt;

                    if (_dwellTime > _dwellTimeRequired)
                    {
                        return true;
                    }
                }
            }
            else if (controlValue < 0)
            {
                if (acceleration < _cachedValue * _k)
                {
                    _cachedValue = acceleration;
                    _dwellTime = 0;
                }
                else
                {
                    _dwellTime += dt;

                    if (_dwellTime > _dwellTimeRequired)
                    {
                        return true;
                    }
                }
            }
            else
            {
                _cachedValue = acceleration;

                if (Mathf.Abs(acceleration) > Mathf.Abs(_cachedValue) * _k)
                {
                    _cachedValue = acceleration;
                    _dwellTime = 0;
                }
                else
                {
                    _dwellTime += dt;

                    if (_dwellTime > _dwellTimeRequired)
                    {
                        return true;
                    }
                }
            }


            return false;
        }

        public float GetAverageAndWipe()
        {
            // Clears dwell time and arms the reset; the peak itself stays until the next call to
            // Now.
            _dwellTime = 0;
            _needsReset = true;

            return _cachedValue;
        }
    }
}
