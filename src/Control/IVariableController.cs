/*
 * Returns a control value for each new measurement and remembers the last set point, process
 * variable and control value.
 */
namespace SeltaVel.Core.Control
{
    public interface IVariableController
    {
        float NewMeasurement(float setPoint, float processVariables, float time);

        float LastSetPoint { get; }

        float LastProcessVariable { get; }

        float LastControlVariable { get; }
    }
}
