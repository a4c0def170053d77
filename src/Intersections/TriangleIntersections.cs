/*
 * Möller–Trumbore ray-triangle test: reports whether the ray from O along D hits the triangle V1,
 * V2, V3, and returns the ray parameter of the hit in range.
 */
using UnityEngine;

namespace SeltaVel.Core.Intersections
{
  public class TriangleIntersections
  {
    private static float EPSILON = 1E-06f;

    public static bool Intersection(
      Vector3 V1,
      Vector3 V2,
      Vector3 V3,
      Vector3 O,
      Vector3 D,
      out float range)
    {
      range = 0.0f;
      Vector3 edge1 = V2 - V1;
      Vector3 edge2 = V3 - V1;
      Vector3 pvec = Vector3.Cross(D, edge2);
      float det = Vector3.Dot(edge1, pvec);
      // A determinant near zero means the ray is parallel to the triangle's plane; either winding
      // is accepted.
      if ((double) det > -(double) TriangleIntersections.EPSILON && (double) det < (double) TriangleIntersections.EPSILON)
        return false;
      float invDet = 1f / det;
      Vector3 tvec = O - V1;
      float u = Vector3.Dot(tvec, pvec) * invDet;
      if ((double) u < 0.0 || (double) u > 1.0)
        return false;
      Vector3 qvec = Vector3.Cross(tvec, edge1);
      float v = Vector3.Dot(D, qvec) * invDet;
      // u and v are barycentric coordinates; the point is inside when both are non-negative and
      // their sum is at most 1.
      if ((double) v < 0.0 || (double) u + (double) v > 1.0)
        return false;
      float t = Vector3.Dot(edge2, qvec) * invDet;
      // Hits at the origin or behind it, within EPSILON, are rejected.
      if ((double) t <= (double) TriangleIntersections.EPSILON)
        return false;
      range = t;
      return true;
    }
  }
}
