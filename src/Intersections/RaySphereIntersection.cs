using UnityEngine;

namespace SeltaVel.Core.Intersections
{
  /// <summary>
  /// Ray test against a sphere. Results stay in the public fields after a true return.
  /// </summary>
  public class RaySphereIntersection
  {
    public Vector3 Normal;
    public Vector3 Point;
    public Vector3 OutPoint;
    public float Range = 0.0f;

    public bool CheckIntersection(
      Vector3 sphere_p,
      float radius,
      Vector3 line_p,
      Vector3 line_d,
      float range,
      bool checkStartingPositionContained = true)
    {
      float num1 = radius + range;
      float num2 = sphere_p.x - line_p.x;
      float num3 = sphere_p.y - line_p.y;
      float num4 = sphere_p.z - line_p.z;
      // Cheap reject: the start is further than radius plus range from the centre, with 1.0 of
      // slack on the squared value.
      if ((double) num2 * (double) num2 + (double) num3 * (double) num3 + (double) num4 * (double) num4 > (double) num1 * (double) num1 + 1.0)
        return false;
      if (!checkStartingPositionContained && (double) Vector3.Distance(line_p, sphere_p) < (double) radius)
        return false;
      // Quadratic a t^2 + b t + c = 0 in the ray parameter t. A zero or negative discriminant,
      // including a tangent ray, counts as a miss.
      float num5 = this.Sum(line_d, line_d);
      float num6 = this.Sum(line_d, 2f * (line_p - sphere_p));
      float num7 = (float) ((double) this.Sum(sphere_p, sphere_p) + (double) this.Sum(line_p, line_p) - 2.0 * (double) this.Sum(line_p, sphere_p)) - radius * radius;
      float num8 = (float) ((double) num6 * (double) num6 + -4.0 * (double) num5 * (double) num7);
      if ((double) num8 <= 0.0)
        return false;
      float num9 = Mathf.Sqrt(num8);
      // This is the smaller root, the entry point.
      float num10 = -0.5f * (num6 + num9) / num5;
      if ((double) num10 > 0.0 && (double) num10 < (double) range)
      {
        // Range is scaled by |line_d| so it becomes a distance, but the gate above compares the
        // raw parameter with range.
        this.Range = Mathf.Sqrt(num5) * num10;
        this.Point = line_p + num10 * line_d;
        this.Normal = (this.Point - sphere_p) / radius;
        float num11 = -0.5f * (num6 - num9) / num5;
        this.OutPoint = line_p + num11 * line_d;
        return true;
      }
      // When the entry lies behind the start, the ray starts inside, so the exit point is reported
      // as the hit and Range stays as the raw parameter.
      if ((double) num10 < 0.0 && (double) -num10 < (double) range)
      {
        float num11 = -0.5f * (num6 - num9) / num5;
        if ((double) num11 > 0.0)
        {
          this.OutPoint = line_p + num11 * line_d;
          this.Point = this.OutPoint;
          this.Range = num11;
          return true;
        }
      }
      return false;
    }

    private float Sum(Vector3 a, Vector3 b) => (float) ((double) a.x * (double) b.x + (double) a.y * (double) b.y + (double) a.z * (double) b.z);
  }
}
