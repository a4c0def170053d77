namespace SeltaVel.Core.Units
{
    /// <summary>
    /// 1 PerSquareMrad is 1000000 PerSquareRad; 1 PerSquareDeg is about 3283 PerSquareRad.
    /// </summary>
    public enum PerSolidAngleUnit
    {
        PerSquareRad,
        PerSquareMrad,
        PerSquareDeg
    }
}
