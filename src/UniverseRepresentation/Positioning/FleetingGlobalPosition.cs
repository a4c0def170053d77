using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning
{
	/// <summary>
	/// Position held in a frame that may shift. The shift is applied lazily on the next read or
	/// write, not when the frame moves.
	/// </summary>
	public class FleetingGlobalPosition : GlobalPositionAbstract
	{
		Vector3 _position;
		Quaternion _rotation;
		UniversalTransform _frameCoords;

		 

		public override Vector3 Position
		{
			get
			{
				// Reading can change stored state and raise OnShifted.
				_SHIFT();

				return _position;
			}
			// Setting first applies any pending shift, so it moves the rotation but not the new
			// value.
			set { _SHIFT(); _position = value; }
		}

		void _SHIFT()
		{
			// Compares against the coords last applied; one shift covers any number of frame moves
			// since then.
			if (_frame.Coords != _frameCoords)
			{
				Quaternion rot = _rotation;
				Vector3 pos = _position;
				_frame.ApplyShift(_frameCoords, _frame.Coords, ref pos, ref rot);
				_rotation = rot;
				_position = pos;
				// Recorded before the event so a handler that reads Position does not shift again.
				_frameCoords = _frame.Coords;

				CallOnShifted();
			}
		}

		public override Quaternion Rotation
		{
			get
			{
				_SHIFT();

				return _rotation;
			}
			set { _SHIFT(); _rotation = value; }
		}

		public FleetingGlobalPosition(UniversalFrame frame, Vector3 position)
		{
			_frame = frame;
			_position = position;
			// Rotation starts as the identity until it is set.
			_rotation = Quaternion.identity;
			_frameCoords = frame.Coords;
		}

		public override void ChangeFrame(UniversalFrame newFrame)
		{
			throw new System.NotImplementedException("Not done yet for this type");
		}
	}
}
