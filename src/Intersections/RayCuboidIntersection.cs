/*
 * Tests a ray against a box given by its min and max corners, either in the box's own space using
 * its position and rotation, or in the same space as the ray. Results go into public fields: the
 * hit Point and LocalNormal in box-local coordinates, the ray parameter Range, and LocalDir. The
 * loop counter and the per-axis values are also fields, so each call overwrites them.
 */
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Core.Intersections
{
  public class RayCuboidIntersection
  {
    private const float Sqrt3 = 1.7320508f;
    private int i;
    public Vector3 Point;
    public Vector3 LocalDir;
    private Vector3 t = Vector3.zero;
    private int mi = 0;
    private int o1;
    private int o2;
    public Vector3 LocalNormal;
    public float Range = 0.0f;

    public bool CheckIntersection(
      Vector3 box_m,
      Vector3 box_M,
      Vector3 box_p,
      Quaternion box_r,
      Vector3 line_p,
      Vector3 line_d,
      float range,
      bool checkStartingPositionContained = true)
    {
      // Early reject: a sphere whose radius is the largest corner extent times the square root of
      // 3, plus range, contains the box and any hit within range. The added 1 gives slack.
      float maxExtent = Mathf.Max(Vectors.Max(box_M), -Vectors.Min(box_m));
      float r = maxExtent * Sqrt3 + range;
      if ((double) (box_p - line_p).sqrMagnitude > (double) r * (double) r + 1.0)
        return false;
      // Moves the ray into box space; without a rotation, only the translation is needed.
      if (box_r != Quaternion.identity)
      {
        line_p = Transforms.GlobalToLocal(line_p, box_p, box_r);
        line_d = Transforms.GlobalDirectionToLocalDirection(line_d, box_r);
      }
      else
        line_p -= box_p;
      this.LocalDir = line_d;
      // A start inside the box is a hit at range 0, or a miss when checkStartingPositionContained
      // is false.
      if (Vectors.InBounds(line_p, box_m, box_M))
      {
        if (!checkStartingPositionContained)
          return false;
        this.Point = line_p;
        this.Range = 0.0f;
        return true;
      }
      double parallelEpsilon = 1E-07;
      this.Range = 0.0f;
      this.i = 0;
      // For each axis, computes the ray parameter where the ray crosses the face it meets first:
      // the min face when moving in the positive direction, the max face otherwise. Axes within
      // 1e-7 of parallel get 0 and are never chosen. The largest value marks the entry point, and
      // mi records its axis.
      while (this.i < 3)
      {
        if ((double) line_d[this.i] > parallelEpsilon)
          this.t[this.i] = (float) (((double) box_m[this.i] - (double) line_p[this.i]) / (double) line_d[this.i]);
        else if ((double) line_d[this.i] < -parallelEpsilon)
          this.t[this.i] = (float) (((double) box_M[this.i] - (double) line_p[this.i]) / (double) line_d[this.i]);
        else
          this.t[this.i] = 0.0f;
        if ((double) this.t[this.i] > (double) this.Range)
        {
          this.mi = this.i;
          this.Range = this.t[this.i];
        }
        ++this.i;
      }
      // Range is measured in units of line_d, so it is a distance only for a unit direction.
      // Example: for a box from -1 to 1 and a ray from (-5,0,0) along +x, Range is 4, Point is
      // (-1,0,0) and LocalNormal is (-1,0,0).
      if ((double) this.Range > 0.0 && (double) this.Range <= (double) range)
      {
        this.Point = line_p + line_d * this.Range;
        this.o1 = (this.mi + 1) % 3;
        this.o2 = (this.mi + 2) % 3;
        // The entry point must also lie within the box on the other two axes.
        if ((double) this.Point[this.o1] >= (double) box_m[this.o1] && (double) this.Point[this.o1] <= (double) box_M[this.o1] && (double) this.Point[this.o2] >= (double) box_m[this.o2] && (double) this.Point[this.o2] <= (double) box_M[this.o2])
        {
          this.LocalNormal = Vector3.zero;
          // The normal points back against the ray on the entry axis.
          this.LocalNormal[this.mi] = (double) line_d[this.mi] > 0.0 ? -1f : 1f;
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Runs the same slab test with no transform and no early reject, so the corners and the ray
    /// share one space. Only an exact zero direction component counts as parallel, and LocalDir is
    /// left unchanged.
    /// </summary>
    public bool CheckAligned(
      Vector3 box_m,
      Vector3 box_M,
      Vector3 line_p,
      Vector3 line_d,
      float range)
    {
      if (Vectors.InBounds(line_p, box_m, box_M))
      {
        this.Point = line_p;
        this.Range = 0.0f;
        return true;
      }
      this.Range = 0.0f;
      this.i = 0;
      while (this.i < 3)
      {
        if ((double) line_d[this.i] == 0.0)
          this.t[this.i] = 0.0f;
        else if ((double) line_d[this.i] > 0.0)
          this.t[this.i] = (float) (((double) box_m[this.i] - (double) line_p[this.i]) / (double) line_d[this.i]);
        else
          this.t[this.i] = (float) (((double) box_M[this.i] - (double) line_p[this.i]) / (double) line_d[this.i]);
        if ((double) this.t[this.i] > (double) this.Range)
        {
          this.mi = this.i;
          this.Range = this.t[this.i];
        }
        ++this.i;
      }
      if ((double) this.Range > 0.0 && (double) this.Range <= (double) range)
      {
        this.Point = line_p + line_d * this.Range;
        this.o1 = (this.mi + 1) % 3;
        this.o2 = (this.mi + 2) % 3;
        if ((double) this.Point[this.o1] >= (double) box_m[this.o1] && (double) this.Point[this.o1] <= (double) box_M[this.o1] && (double) this.Point[this.o2] >= (double) box_m[this.o2] && (double) this.Point[this.o2] <= (double) box_M[this.o2])
        {
          this.LocalNormal = Vector3.zero;
          this.LocalNormal[this.mi] = (double) line_d[this.mi] > 0.0 ? -1f : 1f;
          return true;
        }
      }
      return false;
    }
  }
}
