/*
 * Front end that applies set-point overrides, guards against NaN and dispatches to one of three
 * controllers chosen by Type and PID availability. While a DataCollector measurement is still
 * working, it drives the output instead. The Last* properties report whichever controller
 * GetCurrentController picks, and that choice mirrors the one made in NewMeasurement.
 */
namespace SeltaVel.Core.Control
{
    using Logger;
    using Serialisation.Parameters.Prototypes;
    using Widgets;

    public class VariableControllerMaster : PrototypeSystem
    {
        public ThresholdCheck PidAvailability { get; private set; } = new ThresholdCheck();

        [SubPack(20)]
        public PidStandardForm Pid { get; set; } = new PidStandardForm();
        [SubPack(40)]
        public DefaultControl Default { get; set; } = new DefaultControl();
        [SubPack(50)]
        public NullControl Null { get; set; } = new NullControl();

        [Variable(0, "Fake set point", "An override to the set point")]
        public Var <float> FakeSetPoint { get; set; } = new Var<float>(0);
        [Variable(1, "Fake set point in use", "Is the override to the set point in use?")]
        public Var <bool> FakeSetPointInUse { get; set; } = new Var<bool>(false);
        [Variable(2, "Aux parameter", "Used for aerial AI sometimes.")]
        public Var <float> AuxParam { get; set; } = new Var<float>(0);
        [Variable(3, "Type", "Which type of controller to use")]
        public Var <VariableControllerType> Type { get; set; } = new Var<VariableControllerType>(VariableControllerType.Pid);
        [Slider(4, "Set point change {0}", "Adjust the set point by adding this constant value to it. Set to 0 to ignore. This addition is done before the optional multiplication.", -50, 50, 0.1f, 0)]
        public Var <float> SetPointAdjust { get; set; } = new Var<float>(0);
        [Slider(5, "Set point multiply x{0}", "Adjust the set point by multiplying it by this constant value. Set to 1 to ignore. This multiplication is done after the optional addition.", 0.1f, 10, 0.05f, 1)]
        public Var <float> SetPointMultiple { get; set; } = new Var<float>(1);

        public float MinimumOfFakeSetPoint = 0;
        public float MaximumOfFakeSetPoint = 100;
        public float IncrementOfFakeSetPoint = 1;

        public GameTime LastNonZeroSetPoint = new GameTime();

        public VariableControllerMaster(uint id) : base(id)
        {}

        public float NewMeasurement(float setPoint, float processVariables, float time)
        {
            // NaN input returns 0 before any controller or collector sees it.
            if (float.IsNaN(setPoint) || float.IsNaN(processVariables) || float.IsNaN(time))
            {
                AdvLogger.LogError($"NaN found in control module measurement. | Set point {setPoint}. Process variable {processVariables}. Time {time}. Returning 0.", LogOptions._AlertDevInGame);
                return 0;
            }

            if (FakeSetPointInUse)
                setPoint = FakeSetPoint;

            // Addition comes before multiplication: set point 10, change 2 and multiple 1.5 give
            // 18.
            setPoint += SetPointAdjust;
            setPoint *= SetPointMultiple;

            // Stamped after the overrides, so it follows the adjusted set point.
            if (setPoint != 0)
                LastNonZeroSetPoint.Now();

            float toReturn = 0;

            // A working collector takes over the output and ignores the set point; once it reports
            // Done, normal control resumes on the same call.
            if (DataCollector != null)
            {
                if (DataCollector.GetControlValue(processVariables, time, out toReturn) == Tuning.State.Working)
                    return toReturn;
            }

            // Default runs on every call so it is always the fallback. PID replaces it only if
            // selected and available, and Null replaces it only when Type is None.
            toReturn = Default.NewMeasurement(setPoint, processVariables, time);

            if (Type == VariableControllerType.Pid && PidAvailability.Okay)
            {
                toReturn = Pid.NewMeasurement(setPoint, processVariables, time);
            }
            else if (Type == VariableControllerType.None)
            {
                toReturn = Null.NewMeasurement(setPoint, processVariables, time);
            }

            if (float.IsNaN(toReturn))
            {
                AdvLogger.LogError($"NaN found in control module output. Type {Type}, PID availability {PidAvailability.Okay}. | Set point {setPoint}. Process variable {processVariables}. Time {time}. Returning 0.", LogOptions._AlertDevInGame);
                return 0;
            }

            return toReturn;
        }

        /// <summary>
        /// Must stay in step with the selection in NewMeasurement, or the Last* values will
        /// describe a controller that did not produce the output.
        /// </summary>
        public IVariableController GetCurrentController()
        {
            IVariableController toReturn = Default;

            if (Type == VariableControllerType.Pid && PidAvailability.Okay)
            {
                toReturn = Pid;
            }
            else if (Type == VariableControllerType.None)
            {
                toReturn = Null;
            }

            return toReturn;
        }

        public float LastSetPoint => GetCurrentController().LastSetPoint;
        public float LastProcessVariable => GetCurrentController().LastProcessVariable;
        public float LastControlVariable => GetCurrentController().LastControlVariable;
        /// <summary>
        /// PID records its unclamped output, so values past ±1 also count as saturated.
        /// </summary>
        public bool LastControlVariableSaturated => LastControlVariable >= 1 || LastControlVariable <= -1;

        /// <summary>
        /// Reports the PID sum whenever Type is Pid, even if availability fails and Default is in
        /// use.
        /// </summary>
        public float I => Type == VariableControllerType.Pid ? Pid.I : 0;

        /// <summary>
        /// When set, it receives the process variable and time on each call; null disables
        /// measurement.
        /// </summary>
        public Tuning.IAccelerationMeasurement DataCollector { get; set; }
    }
}
