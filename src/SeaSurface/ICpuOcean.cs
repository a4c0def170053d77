/*
 * Samples the CPU-side ocean height at a Unity game-space position.
 */
using UnityEngine;

namespace SeltaVel.Core.SeaSurface
{
    public interface ICpuOcean
    {
        float GetWaterHeightAtGamePosition(Vector3 gp);
    }
}
