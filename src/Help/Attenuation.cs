/*
 * Shrinks values linearly by a per-second rate over a timestep, and finds the decay rate k for
 * which e^(−k·|x|) equals y.
 */
using UnityEngine;

namespace SeltaVel.Core.Help
{
  public static class Attenuation
  {
    public static float AttenuateBasedOnTime(
      float value,
      float attenuationPerSecond,
      float dt)
    {
      // If attenuationPerSecond·dt is above 1, the factor goes negative and flips the sign of the
      // value.
      value *= 1f - attenuationPerSecond * dt;
      return value;
    }

    public static Vector3 AttenuateBasedOnTime(
      Vector3 value,
      float attenuationPerSecond,
      float dt)
    {
      value *= 1f - attenuationPerSecond * dt;
      return value;
    }

    public static float PositiveExponentialDecayCoefficientAssociatedWithYAtX(
      float y,
      float x)
    {
      x = Mathf.Abs(x);
      // For example, y 0.5 and x 2 give |ln 0.5 / −2| ≈ 0.347.
      return Mathf.Abs(Mathf.Log(y) / -x);
    }
  }
}
