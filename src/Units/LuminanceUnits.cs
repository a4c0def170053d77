namespace SeltaVel.Core.Units
{
    /// <summary>
    /// CandellasPerMSquared and LumenPerMSquaredPerSteradian are the same unit under two names.
    /// </summary>
    public enum LuminanceUnits
    {
        CandellasPerMSquared,
        LumenPerMSquaredPerSteradian
    }
}
