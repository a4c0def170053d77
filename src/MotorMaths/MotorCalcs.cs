/*
 * Static formulas for sizing a motor, combining unit-typed torque, inertia, angular acceleration,
 * current and power through the operators of those types.
 */
using System;
using SeltaVel.Core.Units;

namespace SeltaVel.Core.MotorMaths
{
    public class MotorCalcs
    {
        public static Torque StallTorque(AngularAcceleration angularAcceleration, MomentOfInertia moment, Torque breakAwayTorque)
        {
            return angularAcceleration * moment + breakAwayTorque;
        }
        /// <summary>
        /// Km is torque per square root of power; e.g. 2 Nm at a 16 W limit gives 0.5 Nm/√W.
        /// </summary>
        public static MotorConstant MotorConstant(Torque stallTorque, Power powerLimit)
        {
            return new MotorConstant(stallTorque.NewtonMetres / Math.Sqrt(powerLimit.Watts), MotorConstantUnits.NmPerSqrtWatts);
        }

        public static MotorTorqueConstant MotorTorqueConstant(Torque stallTorque, Current current)
        {
            return new MotorTorqueConstant(stallTorque.NewtonMetres / current.Amp, MotorTorqueConstantUnits.NmPerAmp);
        }

        public static Torque CoupleTorque(AngularAcceleration angularAcceleration, MomentOfInertia moment)
        {
            return angularAcceleration * moment;
        }

        public static Torque CoupleTorque(MotorTorqueConstant torqueConstant, Current current, double averageTorqueLossPercent)
        {
            return torqueConstant * current * (1d - averageTorqueLossPercent/100d);
        }

        public static AngularAcceleration AngularAcceleration(Torque coupleTorque, MomentOfInertia moment)
        {
            return coupleTorque / moment;
        }
        public static AngularAcceleration AngularAcceleration(MotorTorqueConstant torqueConstant, Current current, MomentOfInertia moment)
        {
            return torqueConstant * current / moment;
        }

    }
}
