namespace SeltaVel.Core.Units
{
    /// <summary>
    /// 1 Km is 1000 Meters; 1 Feet is about 0.3048 Meters and 12 Inch make 1 Feet.
    /// </summary>
    public enum LengthUnit
    {
        Meters,
        Mm,
        Cm,
        Km,
        Microns,
        Nanometers,
        Feet,
        Inch
    }
}
