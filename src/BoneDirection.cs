/// <summary>
/// Names the three axes, X, Y and Z, used for bone direction.
/// </summary>
public enum BoneDirection
{
    X,
    Y,
    Z,
}
