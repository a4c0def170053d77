/*
 * Closed-loop simulation that scores a set of PID gains on a system model. RunTuning ramps toward
 * the target for the model's estimated ramp time, then integrates absolute position error for 10
 * s. It repeats this toward the negated target, starting from wherever the first leg left the
 * state, and returns the summed error. When AllowLogging has been called, History records the
 * positions.
 */
namespace SeltaVel.Core.Control.Tuning
{
    using System;

    public class TuningModel
    {
        private readonly ISystemModel _system;
        private readonly float _oneErrorUnitSecondComparedToRampTime;

        public XYHistory History;

        private readonly SystemState _state = new SystemState();
        private readonly PidStandardForm _pid = new PidStandardForm();

        public TuningModel(ISystemModel modelOfSystem, float kP, float kD, float kI,
            float oneErrorUnitSecondComparedToRampTime = 0.010f)
        {
            _oneErrorUnitSecondComparedToRampTime = oneErrorUnitSecondComparedToRampTime;

            _system = modelOfSystem;

            _pid.kP.Us = kP;
            _pid.kD.Us = kD;
            _pid.kI.Us =  kI;
        }

        public void AllowLogging()
        {
            History = new XYHistory();
        }

        public float TimeWeWentNegative { get; private set; }

        public float RunTuning(float dt, float rampingPoint)
        {
            var eta = _system.EstimateRampTime(rampingPoint);
            var etaNeg = _system.EstimateRampTime(-rampingPoint);

            Ramp(dt, rampingPoint, eta);

            var err = MeasureError(dt, rampingPoint);

            // Time at which the negative leg begins: the first ramp plus the 10 s error window.
            TimeWeWentNegative = eta + 10;

            Ramp(dt, -rampingPoint, etaNeg);

            var err2 = MeasureError(dt, -rampingPoint);

            return err + err2;
        }

        private float MeasureError(float dt, float rampingPoint)
        {
            var time = 0f;
            var error = 0f;

            while (time < 10)
            {
                var output = _pid.NewMeasurementUsingDeltaTime(rampingPoint, _state.Position, dt);

                _system.Update(_state, output, dt);

                // Absolute error times step size; a constant offset of 2 held over the 10 s adds
                // 20.
                error += Math.Abs(_state.Position - rampingPoint) * dt;

                time += dt;

                History?.LogDt(dt, _state.Position);
            }

            return error;
        }

        private void Ramp(float dt, float rampingPoint, float eta)
        {
            var time = 0f;

            while (true)
            {
                var output = _pid.NewMeasurementUsingDeltaTime(rampingPoint, _state.Position, dt);

                _system.Update(_state, output, dt);
                time += dt;

                // Stops at the estimated ramp time; the step that reaches it is simulated but not
                // logged.
                if (time >= eta)
                {
                    break;
                }

                History?.LogDt(dt, _state.Position);

                // Past 30 s the position is forced onto the target, which only matters when the
                // estimate exceeds 30 s.
                if (time > 30)
                {
                    _state.Position = rampingPoint;
                    break;
                }
            }
        }
    }
}
