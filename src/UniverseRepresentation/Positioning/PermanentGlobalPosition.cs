/*
 * Holds a pose purely as frame-local values in plain auto-properties, with no Unity transform
 * behind them, and re-expresses them through ApplyShift each time its frame moves.
 */
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning
{
    public sealed class PermanentGlobalPosition : GlobalPositionAbstract
    {
        public override Vector3 Position { get; set; }
        public override Quaternion Rotation { get; set; }
		
        /// <summary>
        /// Converts the universal position into the frame's current local space before chaining, so
        /// frame must not be null.
        /// </summary>
        public PermanentGlobalPosition(UniversalFrame frame, Vector3d universalPosition, Quaternion rotation) : this(frame, frame.UniversalPositionToFramePosition(universalPosition), rotation)
        {
						
        }

        public PermanentGlobalPosition(UniversalFrame frame, Vector3 position, Quaternion rotation)
        {
            _frame = frame;
            Position = position;
            Rotation = rotation;

            // Subscribed for the object's whole life, and only CleanUp removes it.
            _frame.Changed += Change;
        }

        private void Change(UniversalTransform oldCoords, UniversalTransform newCoords)
        {
            Vector3 p = Position;
            Quaternion r = Rotation;

            _frame.ApplyShift(oldCoords, newCoords, ref p, ref r);

            Position = p;
            Rotation = r;

            CallOnShifted();
        }

        public override void CleanUp()
        {
            base.CleanUp();

            if (_frame != null)
                _frame.Changed -= Change;
        }
        
        public override void ChangeFrame(UniversalFrame newFrame)
        {
            // The frame cannot be swapped, so the position stays bound to its constructor frame
            // until CleanUp.
            throw new System.NotImplementedException("Not possible at the moment");
        }
    }
}
