/*
 * Shared base for positions held in a UniversalFrame: subclasses supply Position, Rotation and
 * frame changes. This class turns them into universal coordinates through the frame and relays
 * shift notifications to subscribers. Local points are first mapped into frame space using this
 * object's Position and Rotation, then converted like any other frame point.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning
{
	public abstract class GlobalPositionAbstract : IGlobalPosition
	{
		protected UniversalFrame _frame;

		public abstract Vector3 Position { get; set; }

		public abstract Quaternion Rotation { get; set; }

		public abstract void ChangeFrame(UniversalFrame newFrame);

		/// <summary>
		/// Validity depends only on having a frame, not on the stored position.
		/// </summary>
		public virtual bool Valid => _frame != null;
		

		public virtual void CleanUp()
		{
			OnShifted = null;
		}

		protected void CallOnShifted()
		{
			 
			// The event starts with an empty handler, but CleanUp sets it to null, so this null
			// check keeps later shifts from throwing.
			OnShifted?.Invoke();
		}

		public event Action OnShifted = () => { };

		 

		public void RegisterForOnShiftedEvent(Action a)
		{
			OnShifted += a;
		}

		public void UnregisterForOnShiftedEvent(Action a)
		{
			OnShifted -= a;
		}
		 

		public UniversalFrame GetFrame()
		{
			return _frame;
		}

		public UniversalTransform GetCoord()
		{
			return _frame.GetCoord(Position, Rotation);
		}

		public UniversalTransform GetCoordOfGamePoint(Vector3 unityScenePositionInOurFrame, Quaternion unitySceneRotationInOurFrame)
		{
			return _frame.GetCoord(unityScenePositionInOurFrame, unitySceneRotationInOurFrame);
		}

		public UniversalTransform GetCoordOfLocalPoint(Vector3 localPoint, Quaternion localRotation)
		{
			return GetCoordOfGamePoint(
				Transforms.LocalToGlobal(localPoint, Position, Rotation),
				Transforms.LocalRotationToGlobalRotation(localRotation, Rotation)
			);
		}

		public void PositionUsingUniversalPosition(Vector3d universalPosition)
		{
			Position = _frame.UniversalPositionToFramePosition(universalPosition);
		}

		public void PositionUsingUniversalPosition(Vector3d universalPosition, Quaternion rotation)
		{
			Position = _frame.UniversalPositionToFramePosition(universalPosition);
			Rotation = _frame.UniversalRotationToFrameRotation(rotation);
		}
	}
}
