/*
 * Outputs a fixed, user-set constant whatever the input, while still recording set point, process
 * variable and output like the other controllers.
 */
namespace SeltaVel.Core.Control
{
    using Serialisation.Parameters.Prototypes;
    using Widgets;

    public class NullControl : ControlBase
    {
        public override float NewMeasurement(float setPoint, float processVariables, float time)
        {
            LastControlVariable = ControlVariable;
            LastSetPoint = setPoint;
            LastProcessVariable = processVariables;

            return ControlVariable;
        }

        /// <summary>
        /// Clamped to -1 to 1, with a default of 0.
        /// </summary>
        [Slider(0, "Constant output {0}",
            "The None controller returns 0 by default, but you can change it to return anything from -1 to 1, if you like.",
            -1f, 1f, 0.01f, 0f)]
        public VarFloatClamp ControlVariable { get; set; } = new VarFloatClamp(0, -1, 1);
    }
}
