namespace SeltaVel.Core.Units
{
    /// <summary>
    /// No member is named in src; MassPerMole stores kg per kmol whatever unit is passed.
    /// </summary>
    public enum MassPerMoleUnit
    {
    }
}
