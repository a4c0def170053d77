/*
 * Query modes: maximum possible, waveless, per camera, full, or per second camera.
 */
namespace SeltaVel.Core.Enumerations
{
    public enum QueryType
    {
        MaxPossible,
        Waveless,
        AsPerCamera,
        Full,
        AsPerSecondCamera
    }
}
