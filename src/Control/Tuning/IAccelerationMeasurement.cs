/*
 * Describes a stepwise measurement. Each GetControlValue call takes the process variable and dt,
 * outputs a control value and returns a State. The collected pairs, step count, maximum rates and
 * polarity sit beside GetSystemModel.
 */
using System.Collections.Generic;

namespace SeltaVel.Core.Control.Tuning
{
    public interface IAccelerationMeasurement
    {
        AccelerationSystemModel GetSystemModel();

        State GetControlValue(float processVariable , float dt, out float controlValue);

        bool IsDone();

        List<AbstractAccelerationMeasurement.Pair> Pairs { get; }

        int Steps { get; }

        float MaximumPositiveRate { get; }

        float MaximumNegativeRate { get; }

        Polarity Polarity { get; }
    }
}
