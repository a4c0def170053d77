/*
 * Finds where a ray enters a sphere by solving the quadratic for the ray parameter, and fills
 * Point, Normal, OutPoint and Range.
 */
using UnityEngine;

namespace SeltaVel.Core.Intersections
{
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
      float reach = radius + range;
      float dx = sphere_p.x - line_p.x;
      float dy = sphere_p.y - line_p.y;
      float dz = sphere_p.z - line_p.z;
      // Rejects the ray when its start is farther than radius plus range from the centre, with 1
      // of slack.
      if ((double) dx * (double) dx + (double) dy * (double) dy + (double) dz * (double) dz > (double) reach * (double) reach + 1.0)
        return false;
      if (!checkStartingPositionContained && (double) Vector3.Distance(line_p, sphere_p) < (double) radius)
        return false;
      float a = this.Sum(line_d, line_d);
      float b = this.Sum(line_d, 2f * (line_p - sphere_p));
      // c reduces to the squared distance from the start to the centre, minus the radius squared.
      float c = (float) ((double) this.Sum(sphere_p, sphere_p) + (double) this.Sum(line_p, line_p) - 2.0 * (double) this.Sum(line_p, sphere_p)) - radius * radius;
      float discriminant = (float) ((double) b * (double) b + -4.0 * (double) a * (double) c);
      // A tangent ray, with a discriminant of zero, counts as a miss.
      if ((double) discriminant <= 0.0)
        return false;
      float sqrtDiscriminant = Mathf.Sqrt(discriminant);
      float tEntry = -0.5f * (b + sqrtDiscriminant) / a;
      // Example: for a unit sphere at the origin, a start of (-5,0,0) and a direction of (1,0,0),
      // a is 1, b is -10, c is 24 and the discriminant is 4. tEntry is 4, giving Point (-1,0,0),
      // and tExit is 6, giving OutPoint (1,0,0).
      if ((double) tEntry > 0.0 && (double) tEntry < (double) range)
      {
        // Scaling by the direction's length turns the parameter into a distance.
        this.Range = Mathf.Sqrt(a) * tEntry;
        this.Point = line_p + tEntry * line_d;
        this.Normal = (this.Point - sphere_p) / radius;
        float tExit = -0.5f * (b - sqrtDiscriminant) / a;
        this.OutPoint = line_p + tExit * line_d;
        return true;
      }
      // A negative entry means the start is inside the sphere. The hit is then the exit point, and
      // Range is set to the raw parameter tExit.
      if ((double) tEntry < 0.0 && (double) -tEntry < (double) range)
      {
        float tExit = -0.5f * (b - sqrtDiscriminant) / a;
        if ((double) tExit > 0.0)
        {
          this.OutPoint = line_p + tExit * line_d;
          this.Point = this.OutPoint;
          this.Range = tExit;
          return true;
        }
      }
      return false;
    }

    private float Sum(Vector3 a, Vector3 b) => (float) ((double) a.x * (double) b.x + (double) a.y * (double) b.y + (double) a.z * (double) b.z);
  }
}
