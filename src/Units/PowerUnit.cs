namespace SeltaVel.Core.Units
{
    /// <summary>
    /// 1 Kilowatts is 1000 Watts; 1 Watts is 1000 Miliwatts.
    /// </summary>
    public enum PowerUnit
    {
        Watts,
        Miliwatts,
        Microwatts,
        Nanowatts,
        Kilowatts,
        Megawatts
    }
}
