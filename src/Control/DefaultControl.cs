/*
 * Switching or linear-band controller. It returns ±1 on either side of the set point, or blends
 * across a band of half-width InterpWidth around it. It records its inputs and output for later
 * reporting.
 */
namespace SeltaVel.Core.Control
{
    using Help;
    using Serialisation.Parameters.Prototypes;
    using Widgets;

    public class DefaultControl : ControlBase
    {
        public override float NewMeasurement(float setPoint, float processVariables, float time)
        {
            float toReturn = 0;

            // Zero width means a pure switch; a process variable equal to the set point gives -1,
            // since the comparison is strict.
            if ((float) InterpWidth == 0)
            {
                toReturn = setPoint > processVariables ? 1 : -1;
            }
            else
            {
                // Pairs set point minus width with 1 and set point plus width with -1; with set
                // point 20 and width 5, a process variable of 15 maps to 1 and 25 maps to -1.
                toReturn = Interp.TwoPointsClamped(setPoint - InterpWidth, setPoint + InterpWidth, 1, -1,
                    processVariables);
            }

            LastControlVariable = toReturn;
            LastSetPoint = setPoint;
            LastProcessVariable = processVariables;

            return toReturn;
        }

        [Slider(0, "Response width {0} [-]",
            "When set to 0 the controller returns 1 if the set point is above the process variable and -1 if it is below it. If you set the response width to 5 then the controller will return 1 when the process variable is 5 points below the set point and -1 when the process variable is 5 points above the set point and interp linearly so that the output is 0 when the process variable matches the set point. This will smooth the control system out a bit.",
            0, 50, 0.25f)]
        public VarFloatClamp InterpWidth { get; set; } = new VarFloatClamp(5,0,50);
    }
}
