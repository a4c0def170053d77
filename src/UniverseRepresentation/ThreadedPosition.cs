/*
 * Wraps an IGlobalPosition and forwards position and rotation reads and writes to it. The Safe and
 * AnyThread members forward the same way. SetFrame must run before Position or Rotation is used,
 * and after OnDestroy the wrapped position is cleaned up and released, so those accessors need a
 * fresh SetFrame.
 */
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
    public class ThreadedPosition : IThreadedPosition
    {
        public IGlobalPosition GlobalPosition { get; private set; }
        public bool Exists { get; private set; } = true;
        public bool Active { get; private set; } = true;

        public void SetFrame(IGlobalPosition globalPosition)
        {
            GlobalPosition = globalPosition;
            // Subscribes OnFrameShift, which does nothing here, so subclasses can react to frame
            // shifts by overriding it.
            GlobalPosition.RegisterForOnShiftedEvent(OnFrameShift);
        }

        public virtual void OnFrameShift()
        {

        }

        public readonly object LOCK_POSITION = new object();

        public virtual void OnDestroy()
        {
            Exists = false;
            Active = false;
            GlobalPosition?.CleanUp();
            GlobalPosition = null;
        }

        public Vector3 Position
        {
            get { return GlobalPosition.Position; }
            set { GlobalPosition.Position = value; }
        }

        public Quaternion Rotation
        {
            get { return GlobalPosition.Rotation; }
            set { GlobalPosition.Rotation = value; }
        }

        public Vector3 SafePosition => Position;
        public Quaternion SafeRotation => Rotation;

        public void AnyThreadPositionSet(Vector3 p)
        {
            Position = p;
        }

        public void AnyThreadRotationSet(Quaternion q)
        {
            Rotation = q;
        }

        public void RequestPositionShift(Vector3 newPosition, Vector3 currentPosition)
        {
            // Applies only the difference: with current (1,0,0) and new (4,0,0), Position moves by
            // (3,0,0) whatever its actual value.
            Position += (newPosition - currentPosition);
        }
    }
}
