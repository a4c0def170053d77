/*
 * Converts between Unity fog density and a linear far distance by solving the exponential falloff
 * for a fixed residual level.
 */
using UnityEngine;

namespace SeltaVel.Core.Help
{
  /// <summary>
  /// Various calculations associated with Unity's fog properties.
  /// </summary>
  public static class FogCalcs
  {
    /// <summary>
    /// The two directions use different residual levels, so a round trip does not return the input.
    /// Density 1 gives about 5.30, and 5.30 converts back to about 0.30.
    /// </summary>
    public static float FogExponentialDensityToLinearFarDistance(float density) => Mathf.Log(0.005f) / -density;
    
    public static float FogLinearFarDistanceToExponentialDensity(float range) => Mathf.Log(0.2f) / -range;

    public static float FogLinearFarDistanceToExponentialSquaredDensity(float range) => Mathf.Sqrt(-Mathf.Log(0.02f)) / range;
  }
}
