namespace SeltaVel.Core.Units
{
    /// <summary>
    /// Celsuis (sic) is Kelvin less 273; 1 Kelvin is 1000 mKelvin.
    /// </summary>
    public enum TemperatureUnit
    {
        Kelvin,
        Celsuis,
        mKelvin
    }
}
