/*
 * Adds random aim error: each Euler angle is drawn on its own between −error and error degrees.
 * The three-argument overload also scales the length by a random factor between 1−magError and
 * 1+magError.
 */
using SeltaVel.Core.CSharp;
using UnityEngine;

namespace SeltaVel.Core.Help
{
  public static class BoresightErrors
  {
    public static Vector3 AdjustForAccuracy(Vector3 vIn, float error) => Quaternion.Euler(Aux.Rnd.NextFloat(-error, error), Aux.Rnd.NextFloat(-error, error), Aux.Rnd.NextFloat(-error, error)) * vIn;

    public static Quaternion AdjustForAccuracyAngle(float error) => Quaternion.Euler(Aux.Rnd.NextFloat(-error, error), Aux.Rnd.NextFloat(-error, error), Aux.Rnd.NextFloat(-error, error));

    /// <summary>
    /// The length error is applied after the rotation, so the direction and the length are drawn
    /// separately.
    /// </summary>
    public static Vector3 AdjustForAccuracy(Vector3 vIn, float error, float magError) => BoresightErrors.AdjustForAccuracy(vIn, error) * (1f + Aux.Rnd.NextFloat(-magError, magError));
  }
}
