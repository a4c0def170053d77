namespace SeltaVel.Core.Units
{
    /// <summary>
    /// 1 Tonnes is 1000 Kg; 1 Kg is about 2.204 Pound.
    /// </summary>
    public enum MassUnit
    {
        Kg,
        ug,
        mg,
        g,
        Pound,
        UnitySimulationMass,
        Tonnes
    }
}
