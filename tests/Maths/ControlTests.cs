using System;
using System.Linq;
using SeltaVel.Core.Control;
using SeltaVel.Core.Control.Tuning;
using Xunit;

namespace SeltaVel.Core.Tests.Maths
{
    public class ControlTests
    {
        [Fact]
        public void MasterPicksPidThenDefaultThenNullControl()
        {
            var master = new VariableControllerMaster(1);

            // PID with the defaults (kP 0.1, integral off at 250 s, kD 1.5): the first sample only
            // primes it; a steady error of 2.5 then gives 0.1·2.5 = 0.25.
            Assert.Equal(0f, master.NewMeasurement(20, 17.5f, 1));
            Assert.Equal(0.25f, master.NewMeasurement(20, 17.5f, 2), 5);
            Assert.Same(master.Pid, master.GetCurrentController());

            // Without PID availability the default controller answers: a band of ±5 about 20
            // puts 17.5 halfway to full drive.
            master.PidAvailability.Okay = false;
            Assert.Equal(0.5f, master.NewMeasurement(20, 17.5f, 3), 5);
            Assert.Same(master.Default, master.GetCurrentController());

            // The null controller returns its constant whatever the error.
            master.Type.Us = VariableControllerType.None;
            master.Null.ControlVariable.Us = 0.3f;
            Assert.Equal(0.3f, master.NewMeasurement(20, -100, 4), 5);
            Assert.Equal(0.3f, master.LastControlVariable, 5);
        }

        [Fact]
        public void MasterAdjustsTheSetPointAndRefusesNaN()
        {
            var master = new VariableControllerMaster(2);
            master.Type.Us = VariableControllerType.Default;
            master.Default.InterpWidth.Us = 10;

            // Override 4, plus 2, times 1.5 = 9: measured 4 sits at half the band below it.
            master.FakeSetPoint.Us = 4;
            master.FakeSetPointInUse.Us = true;
            master.SetPointAdjust.Us = 2;
            master.SetPointMultiple.Us = 1.5f;
            Assert.Equal(0.5f, master.NewMeasurement(100, 4, 1), 5);
            Assert.Equal(9f, master.LastSetPoint, 5);

            bool wasUnitTesting = SeltaVel.Core.Constants.Get.IsUnitTesting;
            SeltaVel.Core.Constants.Get.IsUnitTesting = true;
            try
            {
                SeltaVel.Core.Logger.AdvLogger.TestingModule.ThisErrorIsExpected("NaN found in control module measurement", 1);
                Assert.Equal(0f, master.NewMeasurement(float.NaN, 4, 2));
                SeltaVel.Core.Logger.AdvLogger.TestingModule.CheckExpectedErrorsHappened();
            }
            finally
            {
                SeltaVel.Core.Constants.Get.IsUnitTesting = wasUnitTesting;
            }
        }

        [Fact]
        public void PidStandardFormIntegratesDifferentiatesAndLimits()
        {
            // kP 1, integral time 2 s, no derivative, limits ±10: a steady error of 1 sampled
            // every 0.1 s adds 0.1 to I each step, so the output is 1 + I/2.
            var pid = new PidStandardForm(1, 2, 0) { UpperOutputLimit = 10, LowerOutputLimit = -10 };
            pid.NewMeasurement(1, 0, 0);
            Assert.Equal(1.05f, pid.NewMeasurement(1, 0, 0.1f), 4);
            Assert.Equal(1.10f, pid.NewMeasurement(1, 0, 0.2f), 4);
            // A gap over 0.5 s throws the integral away.
            Assert.Equal(1f, pid.NewMeasurement(1, 0, 1.0f), 4);

            // Derivative time 2 s on an error growing at 1 per second adds 2.
            var pd = new PidStandardForm(1, 250, 2) { UpperOutputLimit = 10, LowerOutputLimit = -10 };
            pd.NewMeasurement(0, 0, 0);
            Assert.Equal(0.1f + 2f, pd.NewMeasurement(0, -0.1f, 0.1f), 4);

            // Default limits clamp the output to ±1, but the stored value is the unclamped one.
            var clamped = new PidStandardForm(5, 250, 0);
            clamped.NewMeasurement(1, 0, 0);
            Assert.Equal(1f, clamped.NewMeasurement(1, 0, 0.1f));
            Assert.Equal(5f, clamped.LastControlVariable, 4);
        }

        [Fact]
        public void InterpControlFadesBetweenThirtyAndFifty()
        {
            var c = new InterpControl();
            Assert.Equal(1f, c.NewMeasurement(0, 30, 0), 5);
            Assert.Equal(0.5f, c.NewMeasurement(0, -40, 0), 5);
            Assert.Equal(0f, c.NewMeasurement(0, 50, 0), 5);
            Assert.Equal(1f, c.NewMeasurement(0, 10, 0), 5);
            Assert.Equal(0f, c.NewMeasurement(0, -70, 0), 5);
        }

        /// <summary>
        /// Drives a plant with acceleration k·u (semi-implicit Euler, as the tuning model uses)
        /// until the measurement is done.
        /// </summary>
        private static void Measure(IAccelerationMeasurement m, float k, float dt)
        {
            double pos = 0, rate = 0;
            float u = 0;
            for (int i = 0; i < 100000; i++)
            {
                rate += k * u * dt;
                pos += rate * dt;
                if (m.GetControlValue((float) pos, dt, out u) == State.Done)
                    return;
            }
            throw new Exception("Measurement never finished");
        }

        [Fact]
        public void AutoTuneMeasuresThePlantAndTunesGainsThatBeatTheStartingOnes()
        {
            // Plant: acceleration 4·u. Five levels from -1 to 1 should read -4, -2, 0, 2, 4.
            var m = new AccelerationCurveMeasurement(5);
            Measure(m, 4, 0.05f);
            Assert.Equal(Polarity.Positive, m.Polarity);
            Assert.Equal(new[] { -1f, -0.5f, 0f, 0.5f, 1f }, m.Pairs.Select(p => p.Drive).ToArray());
            foreach (var pair in m.Pairs)
                Assert.Equal(4 * pair.Drive, pair.Acceleration, 2);

            AccelerationSystemModel model = m.GetSystemModel();
            new Tuner(model).Tune(0.05f, 10, 0.01f, out float kp, out float kd, out float ki);
            Assert.InRange(kp, 0.001f, 1f);
            Assert.InRange(kd, 0f, 2f);
            Assert.InRange(ki, 6f, 300f);

            float tuned = new TuningModel(model, kp, kd, ki).RunTuning(0.05f, 10);
            float start = new TuningModel(model, 0.005f, 0, 250).RunTuning(0.05f, 10);
            Assert.True(tuned < start, $"tuned {tuned} vs start {start}");
        }

        [Fact]
        public void MeasurementHandlesInvertedPlantsAndEvenLevelCounts()
        {
            // Acceleration -4·u: drive -1 speeds it up, so the polarity is Negative.
            var inverted = new AccelerationCurveMeasurement(3);
            Measure(inverted, -4, 0.05f);
            Assert.Equal(Polarity.Negative, inverted.Polarity);
            Assert.Equal(4f, inverted.Pairs[0].Acceleration, 2);
            Assert.Equal(-4f, inverted.Pairs[2].Acceleration, 2);

            // Four levels are made five so that 0 is among them.
            var even = new AccelerationCurveMeasurement(4);
            Measure(even, 4, 0.05f);
            Assert.Equal(5, even.Pairs.Count);
            Assert.Equal(0f, even.Pairs[2].Drive, 6);
            Assert.Equal(2f, even.Pairs[3].Acceleration, 2);

            // Alternating levels reach exactly ±1, which the full-level checks wait for: 83 levels are 41 a side.
            var toggled = new AccelerationCurveMeasurementToggleDirection(83);
            Assert.Equal(1f, toggled.Pairs[81].Drive);
            Assert.Equal(-1f, toggled.Pairs[82].Drive);
        }
    }
}
