/*
 * Coordinate search for PID gains. Two passes each minimise the simulated error of a fresh
 * TuningModel over derivative time in 0 to 2, then integral time in 6 to 300, then gain in 0.001
 * to 1. Each search holds the other two gains at their current best.
 */
namespace SeltaVel.Core.Control.Tuning
{
    using Help;
    using Logger;
    using Maths;
    using UnityEngine;

    public class Tuner
    {
        private readonly ISystemModel _system;

        public Tuner(ISystemModel system)
        {
            _system = system;
        }

        public void Tune(float dt, float rampingPoint, float oneErrorUnitSecondComparedToRampTime,
            out float kp, out float kd, out float ki)
        {
            var nS = 10;
            var nI = 3;
 
            var bestKP = 0.005f;
            var bestKD = 0f;
            // A starting integral time of 250 turns integral action off in PidStandardForm, so the
            // first derivative search runs without integral action.
            var bestKI = 250f;

            for (int i = 0; i < 2; i++)
            {
                MinimumFinder.Minimum(kD =>
                {
                    // A new model per evaluation keeps PID and plant state from leaking between
                    // candidates.
                    var a = new TuningModel(_system, bestKP, kD, bestKI, oneErrorUnitSecondComparedToRampTime);

                    return a.RunTuning(dt, rampingPoint);
                },
                    out bestKD,
                    0, 2, nS, nI);

                   MinimumFinder.Minimum(kI =>
                {
                    var a = new TuningModel(_system, bestKP, bestKD, kI, oneErrorUnitSecondComparedToRampTime);

                    return a.RunTuning(dt, rampingPoint);
                },
                    out bestKI,
                    6, 300, nS, nI);

                MinimumFinder.Minimum(kP =>
                    {
                        var a = new TuningModel(_system, kP, bestKD, bestKI, oneErrorUnitSecondComparedToRampTime);

                        return a.RunTuning(dt, rampingPoint);
                    },
                    out bestKP,
                    0.001f, 1f, nS, nI);
            }

            kp = bestKP;
            kd = bestKD;
            ki = bestKI;
        }
    }
}
