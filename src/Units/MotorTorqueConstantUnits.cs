/*
 * Names one motor torque constant unit, newton metres per ampere.
 */
namespace SeltaVel.Core.Units
{
    public enum MotorTorqueConstantUnits
    {
        NmPerAmp
    }
}
