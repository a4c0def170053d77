/*
 * Minimal pose holding only a position and a rotation; DeepCopy returns a new instance with the
 * same two values.
 */
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
  public class SimplePositionAndRotation : IPositionAndRotation
  {
    public Vector3 Position { get; set; }

    public Quaternion Rotation { get; set; }

    public SimplePositionAndRotation(Vector3 position, Quaternion rotation)
    {
      this.Position = position;
      this.Rotation = rotation;
    }

    public IPositionAndRotation DeepCopy() => new SimplePositionAndRotation(this.Position, this.Rotation);
  }
}
