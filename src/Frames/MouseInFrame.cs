/*
 * Finds where the mouse ray from the main camera meets sea level or a frame's ground plane, in one
 * of three ways: a flat sea plane, the sphere of the closest planet, or the y = 0 plane of a given
 * frame. Each method builds the ray from the current mouse position and returns the hit through an
 * out parameter.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Intersections;
using SeltaVel.Core.Types;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.Frames
{
  public static class MouseInFrame
  {
    public static bool MousePositionAtSeaLevelFlatEarth(
      out Vector3 mousePositionAtSeaLevel)
    {
      Ray ray = Get.CamData.Main.ScreenPointToRay(Input.mousePosition);
      // A horizontal ray never reaches sea level.
      if ((double) ray.direction.y == 0.0)
      {
        mousePositionAtSeaLevel = Vector3.zero;
        return false;
      }
      float altitudeAt = UniMath.MainFrame.GetAltitude((PosRot) ray.origin);
      // Dividing the direction by the absolute value of its y makes each step drop one unit of
      // height, so scaling by the altitude reaches sea level. From altitude 100 with direction (0,
      // -0.5, 0.866), the offset is (0, -100, 173.2).
      Vector3 seaLevelPoint = ray.origin + ray.direction / Mathf.Abs(ray.direction.y) * Mathf.Abs(altitudeAt);
      // Accepted only when the ray heads toward sea level, either descending from above or rising
      // from below.
      if ((double) ray.direction.y < 0.0 && (double) ray.origin.y > 0.0)
      {
        mousePositionAtSeaLevel = seaLevelPoint;
        return true;
      }
      if ((double) ray.direction.y > 0.0 && (double) ray.origin.y < 0.0)
      {
        mousePositionAtSeaLevel = seaLevelPoint;
        return true;
      }
      mousePositionAtSeaLevel = Vector3.zero;
      return false;
    }

    public static bool MousePositionAtSeaLevelSphericalPlanet(out Vector3 position)
    {
      Ray frameRay = Get.CamData.Main.ScreenPointToRay(Input.mousePosition);
      IGlobalPosition globalPosition = Get.CamData.GlobalPosition;
      UniversalTransform coord = globalPosition.GetCoord();
      // Converts the ray into universal coordinates so it can be tested against the planet's
      // centre and radius.
      Ray universeRay = new Ray(globalPosition.GetFrame().FramePositionToUniversalPosition(frameRay.origin).ToSingle(), globalPosition.GetFrame().FrameDirectionToUniversalDirection(frameRay.direction));
      RaySphereIntersection sphereIntersection = new RaySphereIntersection();
      // Passing false makes the test fail when the ray starts inside the planet; hits farther than
      // 1e8 along the ray are ignored.
      if (!sphereIntersection.CheckIntersection(coord.ClosestPlanet.PlanetCentre.ToSingle(), (float) coord.ClosestPlanet.PlanetRadius, universeRay.origin, universeRay.direction, 1E+08f, false))
      {
        position = Vector3.zero;
        return false;
      }
      position = sphereIntersection.Point;
      position = globalPosition.GetFrame().UniversalPositionToFramePosition(new Vector3d(position));
      return true;
    }

    public static bool MousePositionInFrame(IReferenceFrame frame, out Vector3 position)
    {
      Ray ray = Get.CamData.Main.ScreenPointToRay(Input.mousePosition);
      Vector3 framePoint = Vector3.zero;
      Vector3 dir = frame.GameToFrame_Direction(ray.direction);
      Vector3 point = frame.GlobalPositionToLocalPosition(ray.origin);
      // Applies the same plane step as the flat case, in frame-local coordinates. When the ray
      // misses the plane, framePoint stays zero and the method still returns true.
      if ((double) dir.y != 0.0)
      {
        float f = Mathf.Abs(point.y);
        Vector3 planeHit = point + dir / Mathf.Abs(dir.y) * f;
        if ((double) dir.y < 0.0 && (double) point.y > 0.0)
          framePoint = planeHit;
        else if ((double) dir.y > 0.0 && (double) point.y < 0.0)
          framePoint = planeHit;
      }
      position = frame.FrameToGame_Scale(framePoint);
      return true;
    }
  }
}
