namespace SeltaVel.Core.Units
{
    /// <summary>
    /// The image corner that pixel index 0,0 counts from.
    /// </summary>
    public enum PixelCoordSpace
    {
        FromBottomLeft,
        FromTopLeft,
        FromTopRight,
        FromBottomRight
    }
}
