namespace SeltaVel.Core.Units
{
    /// <summary>
    /// 1 DegSquared is about 0.000305 RadSquared; 1 RadSquared is 1000000 mRadSquared.
    /// </summary>
    public enum SolidAngleUnit
    {
        RadSquared,
        DegSquared,
        mRadSquared,
        uRadSquared
    }
}
