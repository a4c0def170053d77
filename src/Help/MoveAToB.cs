/*
 * Returns per-frame displacement steps that move a point toward a target at a given speed, scaled
 * by GameTimer's cached delta time; the caller adds the step to A. It also has helpers that
 * project a point onto a line through an origin along that origin's forward axis.
 */
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Help
{
  public static class MoveAToB
  {
    /// <summary>
    /// Both points are converted to single precision, the step is computed there, and the result is
    /// widened back to double.
    /// </summary>
    public static Vector3d MoveAToBAtSpeed(Vector3d A, Vector3d B, float speed) => new Vector3d(MoveAToB.MoveAToBAtSpeed(A.ToSingle(), B.ToSingle(), speed));

    public static Vector3 MoveAToBAtSpeed(Vector3 A, Vector3 B, float speed)
    {
      Vector3 step = B - A;
      float magnitude = step.magnitude;
      // When the points are less than 0.0001 apart, the step is zero, which avoids normalising a
      // near-zero vector. Otherwise the step is capped at the remaining distance: speed 10, delta
      // time 0.02 and distance 0.1 give a step of length 0.1, not 0.2, so it never overshoots.
      if ((double) magnitude > 0.0001)
      {
        step /= magnitude;
        step *= Mathf.Min(speed * GameTimer.Instance.DeltaTimeCache, magnitude);
      }
      else
        step = Vector3.zero;
      return step;
    }

    public static Vector3 MoveAToBAtSpeedNoY(Vector3 A, Vector3 B, float speed)
    {
      Vector3 step = B - A;
      // The vertical difference is dropped before the length is measured, so the step is
      // horizontal and a height difference alone gives no movement.
      step.y = 0.0f;
      float magnitude = step.magnitude;
      if ((double) magnitude > 9.99999974737875E-05)
      {
        step /= magnitude;
        step *= Mathf.Min(speed * GameTimer.Instance.DeltaTimeCache, magnitude);
      }
      else
        step = Vector3.zero;
      return step;
    }

    public static float MoveAToBAtSpeedLinear(float A, float B, float speed)
    {
      float delta = B - A;
      // The threshold here is 0.00001, and the sign of the difference sets the direction.
      if ((double) Mathf.Abs(delta) > 9.99999974737875E-06)
        delta = Mathf.Sign(delta) * Mathf.Min(speed * GameTimer.Instance.DeltaTimeCache, Mathf.Abs(delta));
      else
        delta = 0.0f;
      return delta;
    }

    /// <summary>
    /// Returns true and leaves the position untouched when the local z lies outside ±lengthOfLine.
    /// Otherwise it moves the point onto the line's local z axis in place and returns false.
    /// </summary>
    public static bool MoveDownALine(
      Vector3 lineOrigin,
      Quaternion lineOrientation,
      ref Vector3 ourGlobalPos,
      float lengthOfLine)
    {
      Vector3 localPos = Transforms.GlobalToLocal(ourGlobalPos, lineOrigin, lineOrientation);
      if ((double) lengthOfLine >= (double) localPos.z && -(double) lengthOfLine <= (double) localPos.z)
      {
        localPos.x = 0.0f;
        localPos.y = 0.0f;
        ourGlobalPos = Transforms.LocalToGlobal(localPos, lineOrigin, lineOrientation);
        return false;
      }

      return true;
    }

    /// <summary>
    /// The point is projected onto the line, and then the point lengthOfLine further along the
    /// line's forward direction is returned. The projected position is not passed back to the
    /// caller.
    /// </summary>
    public static Vector3 NextPointOnLine(
      Vector3 lineOrigin,
      Quaternion lineOrientation,
      Vector3 ourGlobalPos,
      float lengthOfLine)
    {
      Vector3 localPos = Transforms.GlobalToLocal(ourGlobalPos, lineOrigin, lineOrientation);
      localPos.x = 0.0f;
      localPos.y = 0.0f;
      ourGlobalPos = Transforms.LocalToGlobal(localPos, lineOrigin, lineOrientation);
      return ourGlobalPos + lineOrientation * Vector3.forward * lengthOfLine;
    }
  }
}
