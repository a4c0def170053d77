/*
 * Binds a Unity Transform's world pose to a UniversalFrame so the object keeps its universal place
 * when the frame moves. The constructor subscribes Change to the frame's Changed event, which
 * MoveFrame raises with the old and new coords, and Change then rebases the pose through
 * ApplyShift. ChangeFrame moves both the subscription and the pose to another frame, and CleanUp
 * removes the subscription.
 */
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning
{
    public class GlobalPositionFromTransform : GlobalPositionAbstract
    {
        private readonly Transform _transform;
        
		public override Vector3 Position
        {
            get
            {
                // Unity's overloaded null check also catches a destroyed transform, so reads then
                // give zero and writes are dropped.
                return _transform != null ? _transform.position : Vector3.zero;
            }
            set
            {
                if (_transform != null)
                {
                    _transform.position = value;
                }
            }
        }

        public override Quaternion Rotation
        {
            get
            {
                return _transform != null ? _transform.rotation : Quaternion.identity;
            }
            set
            {
                if (_transform != null)
                {
                    _transform.rotation = value;
                }
            }
        }

		public GlobalPositionFromTransform(UniversalFrame frame, Transform transform) 
        {
            _frame = frame;
            _transform = transform;

            if (_frame != null)
                _frame.Changed += Change;
        }

        public override void CleanUp()
        {
            base.CleanUp();

            if (_frame != null)
                _frame.Changed -= Change;
        }

        private void Change(UniversalTransform oldCoords, UniversalTransform newCoords)
        {
	        // Removing the handler here does not affect the current raising of Changed, because
	        // the delegate list being invoked is fixed when invocation starts.
	        if (_transform == null) // The transform will immediately destroyed, unsubscribe.
	        {
		        _frame.Changed -= Change;
	        }
	        else
	        {
		        Vector3 p = Position;
		        Quaternion r = Rotation;

		        _frame.ApplyShift(oldCoords, newCoords, ref p, ref r);

		        Position = p;
		        Rotation = r;

		        CallOnShifted();
	        }
        }
        
        public override void ChangeFrame(UniversalFrame newFrame)
        {
            // A null frame only detaches, and the pose is left as it is.
            if (newFrame == null)
            {
                if (_frame != null)
                    _frame.Changed -= Change;
                
                _frame = null;
                return;
            }
            
            if (_frame == newFrame)
            {
                return;
            }

            if (_frame != null)
                _frame.Changed -= Change;

            newFrame.Changed += Change;

            // Without a previous frame there is no known universal pose to convert, so the pose
            // falls back to identity rotation at (0, 30, 0) in the new frame.
            if (_frame != null)
            {
                Quaternion r = Rotation;
                Vector3 p = Position;
                
                _frame.ApplyShift(_frame.Coords, newFrame.Coords, ref p, ref r);

                Position = p;
                Rotation= r;

                
            }
            else
            {
                Rotation = Quaternion.identity;
                
                Position = new Vector3(0, 30, 0);
                
                AdvLogger.LogError($"Putting {_transform.name} to a default position because the frame was null", LogOptions._AlertDevInGame);
            }            
            
            // Assigned after the conversion, which needs the old frame's Coords.
            _frame = newFrame;
            
            CallOnShifted();
        }
		
    }
}
