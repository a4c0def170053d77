using UnityEngine;

namespace SeltaVel.Core.Intersections
{
  public class TriangleIntersections
  {
    private static float EPSILON = 1E-06f;

    /// <summary>
    /// Möller–Trumbore ray/triangle test. range is the ray parameter in units of D, and it is 0
    /// whenever the result is false.
    /// </summary>
    public static bool Intersection(
      Vector3 V1,
      Vector3 V2,
      Vector3 V3,
      Vector3 O,
      Vector3 D,
      out float range)
    {
      range = 0.0f;
      Vector3 lhs = V2 - V1;
      Vector3 rhs1 = V3 - V1;
      Vector3 vector3_1 = Vector3.Cross(D, rhs1);
      float num1 = Vector3.Dot(lhs, vector3_1);
      // A near-zero determinant means the ray is parallel to the triangle plane. Both faces count
      // as hits.
      if ((double) num1 > -(double) TriangleIntersections.EPSILON && (double) num1 < (double) TriangleIntersections.EPSILON)
        return false;
      float num2 = 1f / num1;
      Vector3 vector3_2 = O - V1;
      float num3 = Vector3.Dot(vector3_2, vector3_1) * num2;
      if ((double) num3 < 0.0 || (double) num3 > 1.0)
        return false;
      Vector3 rhs2 = Vector3.Cross(vector3_2, lhs);
      float num4 = Vector3.Dot(D, rhs2) * num2;
      if ((double) num4 < 0.0 || (double) num3 + (double) num4 > 1.0)
        return false;
      float num5 = Vector3.Dot(rhs1, rhs2) * num2;
      // Hits at or behind the origin, within EPSILON, are rejected.
      if ((double) num5 <= (double) TriangleIntersections.EPSILON)
        return false;
      range = num5;
      return true;
    }
  }
}
