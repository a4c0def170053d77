/*
 * Abstract controller base: subclasses compute an output from set point, process variable and
 * time, and record the last three values.
 */
namespace SeltaVel.Core.Control
{
    public abstract class ControlBase : IVariableController
    {
        public abstract float NewMeasurement(float setPoint, float processVariables, float time);

        public float LastSetPoint { get; protected set; }
        public float LastProcessVariable { get; protected set; }
        public float LastControlVariable { get; protected set; }
    }
}
