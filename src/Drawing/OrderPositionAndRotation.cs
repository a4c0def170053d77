/*
 * Order pose produced by the drawer. It holds the frame-local position and rotation, plus the
 * sea-level point, the altitude, and both points in universe coordinates, all computed when the
 * order is created.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Frames;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
  public class OrderPositionAndRotation : IPositionAndRotation
  {
    public Vector3 PositionAtSeaLevel { get; private set; }

    public float Altitude { get; private set; }

    public Vector3d UniversePosition { get; private set; }

    public Vector3d UniversePositionAtSeaLevel { get; private set; }

    /// <summary>
    /// Position and Rotation have public setters, so a group transform can overwrite a copy; the
    /// other values stay as constructed.
    /// </summary>
    public Vector3 Position { get; set; }

    public Quaternion Rotation { get; set; }

    public OrderPositionAndRotation(
      Vector3 position,
      Quaternion rotation,
      Vector3 pointAtSeaLevel,
      float altitude,
      Vector3d universePosition,
      Vector3d universePositionnAtSeaLevel)
    {
      this.Position = position;
      this.Rotation = rotation;
      this.Altitude = altitude;
      this.PositionAtSeaLevel = pointAtSeaLevel;
      this.UniversePosition = universePosition;
      this.UniversePositionAtSeaLevel = universePositionnAtSeaLevel;
    }

    /// <summary>
    /// Copies all six values into a new instance.
    /// </summary>
    public IPositionAndRotation DeepCopy() => new OrderPositionAndRotation(this.Position, this.Rotation, this.PositionAtSeaLevel, this.Altitude, this.UniversePosition, this.UniversePositionAtSeaLevel);
  }
}
