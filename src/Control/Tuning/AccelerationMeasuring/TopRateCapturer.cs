/*
 * Compares the absolute value of each measured rate with the stored maximum and returns early when
 * it is smaller.
 */
using UnityEngine;

namespace SeltaVel.Core.Control.Tuning.AccelerationMeasuring
{
    public class TopRateCapturer
    {
        private float _maxAbsoluteMeasured = 0;

        public void Now(float measured)
        {
            if (Mathf.Abs(measured) < _maxAbsoluteMeasured)
            {
                return;
            }
        }
    }
}
