namespace SeltaVel.Core.Unity
{
    /// <summary>
    /// Unity layer indices (0-31); the value is the index. Unnamed indices are cast from int.
    /// Names follow Unity's built-in layers and the masks in LayerMasks.
    /// </summary>
    public enum Layers
    {
        Default = 0,
        Water = 4,
        Avatar = 10,
        Shield = 14,
        Terrain = 16,
        Smoke = 20,
        SyntheticTarget = 21
    }

    /// <summary>
    /// Layer indices (0-31) that set how far away an object is drawn; the value is the index.
    /// SeltaVel.Core names none, so values are cast from int.
    /// </summary>
    public enum ViewDistanceLayer
    {
    }
}
