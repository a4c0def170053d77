/*
 * Radar cross-section categories with explicit values rising from 0 for None to 2000 for
 * TerribleObject. Material kinds use 10 to 80, and object shapes use 100 upward.
 */
namespace SeltaVel.Core.Enumerations
{
    public enum RadarCrossSection
    {
        None = 0,
        SpecialMaterial = 10,
        LowMaterial = 20,
        RegularMaterial = 30,
        HighMaterial = 50,
        SuperHighMaterial = 80,
        FlatishObject = 100,
        SlightlyIrregularObject = 150,
        IrregularObject = 300,
        SlightlyCurvedObject = 500,
        CurvedObject = 1000,
        TerribleObject = 2000
    }
}
