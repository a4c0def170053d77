/*
 * Holds a motor torque constant in newton-metres per ampere, multiplies it by a current to give a
 * torque, and formats it with two decimals for display.
 */
using UnityEngine;

namespace SeltaVel.Core.Units
{
    public struct MotorTorqueConstant
    {
        public double NmPerAmp { get; }

        /// <summary>
        /// Any unit other than NmPerAmp leaves NmPerAmp at 0.
        /// </summary>
        public MotorTorqueConstant(double a, MotorTorqueConstantUnits units) : this()
        {
            switch (units)
            {
                case MotorTorqueConstantUnits.NmPerAmp:
                    NmPerAmp = a;
                    break;
            }
        }

        /// <summary>
        /// For example 0.5 Nm/A times 4 A gives 2 N·m.
        /// </summary>
        public static Torque operator *(MotorTorqueConstant torqueConstant, Current current)
        {
            return new Torque(torqueConstant.NmPerAmp * current.Amp, TorqueUnit.NewtonMetres);
        }

        public override string ToString()
        {
            return $"{NmPerAmp:0.00} Nm/A";
        }

        public static string Symbol => "K_𝜏 [Nm/A]";
    }
}
