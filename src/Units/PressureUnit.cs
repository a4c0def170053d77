namespace SeltaVel.Core.Units
{
    /// <summary>
    /// NewtonPerMsquared and Pascal are the same unit; 1 atm is 101325 Pascal, or 760 Torr.
    /// </summary>
    public enum PressureUnit
    {
        NewtonPerMsquared,
        Pascal,
        Torr,
        mmHg,
        mbar,
        atm,
        psi,
        GigaPascal,
        kPascal
    }
}
