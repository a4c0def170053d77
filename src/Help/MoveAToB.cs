using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Help
{
  public static class MoveAToB
  {
    /// <summary>
    /// Runs in single precision, so the result has only Vector3 precision.
    /// </summary>
    public static Vector3d MoveAToBAtSpeed(Vector3d A, Vector3d B, float speed) => new Vector3d(MoveAToB.MoveAToBAtSpeed(A.ToSingle(), B.ToSingle(), speed));

    /// <summary>
    /// Returns the step to add to A, not the new position. The step is speed * DeltaTimeCache
    /// capped at the distance, so it never overshoots; speed 2 and dt 0.02 give 0.04. Within 0.0001
    /// it returns zero.
    /// </summary>
    public static Vector3 MoveAToBAtSpeed(Vector3 A, Vector3 B, float speed)
    {
      Vector3 vector3 = B - A;
      float magnitude = vector3.magnitude;
      if ((double) magnitude > 0.0001)
      {
        vector3 /= magnitude;
        vector3 *= Mathf.Min(speed * GameTimer.Instance.DeltaTimeCache, magnitude);
      }
      else
        vector3 = Vector3.zero;
      return vector3;
    }

    public static Vector3 MoveAToBAtSpeedNoY(Vector3 A, Vector3 B, float speed)
    {
      Vector3 vector3 = B - A;
      // The height difference is dropped before measuring, so the step and the stop test are
      // horizontal only.
      vector3.y = 0.0f;
      float magnitude = vector3.magnitude;
      if ((double) magnitude > 9.99999974737875E-05)
      {
        vector3 /= magnitude;
        vector3 *= Mathf.Min(speed * GameTimer.Instance.DeltaTimeCache, magnitude);
      }
      else
        vector3 = Vector3.zero;
      return vector3;
    }

    /// <summary>
    /// Signed step toward B, which is zero within 1e-5.
    /// </summary>
    public static float MoveAToBAtSpeedLinear(float A, float B, float speed)
    {
      float delta = B - A;
      if ((double) Mathf.Abs(delta) > 9.99999974737875E-06)
        delta = Mathf.Sign(delta) * Mathf.Min(speed * GameTimer.Instance.DeltaTimeCache, Mathf.Abs(delta));
      else
        delta = 0.0f;
      return delta;
    }

    /// <summary>
    /// Within ±lengthOfLine along the line's local z, this snaps the position onto the line's axis
    /// and returns false. Outside that range it leaves the position and returns true.
    /// </summary>
    public static bool MoveDownALine(
      Vector3 lineOrigin,
      Quaternion lineOrientation,
      ref Vector3 ourGlobalPos,
      float lengthOfLine)
    {
      Vector3 vector3 = Transforms.GlobalToLocal(ourGlobalPos, lineOrigin, lineOrientation);
      if ((double) lengthOfLine >= (double) vector3.z && -(double) lengthOfLine <= (double) vector3.z)
      {
        vector3.x = 0.0f;
        vector3.y = 0.0f;
        ourGlobalPos = Transforms.LocalToGlobal(vector3, lineOrigin, lineOrientation);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Projects onto the axis, then moves lengthOfLine forward along lineOrientation.
    /// </summary>
    public static Vector3 NextPointOnLine(
      Vector3 lineOrigin,
      Quaternion lineOrientation,
      Vector3 ourGlobalPos,
      float lengthOfLine)
    {
      Vector3 vector3 = Transforms.GlobalToLocal(ourGlobalPos, lineOrigin, lineOrientation);
      vector3.x = 0.0f;
      vector3.y = 0.0f;
      ourGlobalPos = Transforms.LocalToGlobal(vector3, lineOrigin, lineOrientation);
      return ourGlobalPos + lineOrientation * Vector3.forward * lengthOfLine;
    }
  }
}
