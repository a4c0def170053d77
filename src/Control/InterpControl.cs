/*
 * Ignores set point and time: pairs a process-variable magnitude of 30 with 1 and 50 with 0, then
 * clamps the result into 0 to 1.
 */
namespace SeltaVel.Core.Control
{
    using Help;
    using UnityEngine;

    public class InterpControl : ControlBase
    {
        public override float NewMeasurement(float setPoint, float processVariables, float time)
        {
            float toReturn = Mathf.Clamp01(Interp.TwoPoints(30, 50, 1, 0, Mathf.Abs(processVariables)));

            LastControlVariable = toReturn;
            LastSetPoint = setPoint;
            LastProcessVariable = processVariables;

            return toReturn;
        }
    }
}
