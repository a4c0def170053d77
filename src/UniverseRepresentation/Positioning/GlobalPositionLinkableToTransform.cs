using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using UnityEngine;

#pragma warning disable 618

namespace SeltaVel.Core.UniverseRepresentation.Positioning
{
	/// <summary>
	/// Functions the same as FromTransform, except it doesn't have to be linked to a transform immediately,
	/// therefore, it is thread-safe. The default value the transform's will be set to are of (0,0,0) with no rotation
	/// </summary>
    public class GlobalPositionLinkableToTransform : GlobalPositionAbstract
	{
		/// <summary>
		/// Last values seen on the main thread, returned from other threads or after the transform
		/// is destroyed.
		/// </summary>
		private Vector3 _lastPosition = Vector3.zero;
		private Quaternion _lastRotation = Quaternion.identity;

		public override Vector3 Position
		{
			get
			{
				// Unity transforms may only be read on the main thread; off it, or when unlinked,
				// the cached value is returned.
				if (Aux.IsMainThread && _transform != null)
				{
					return _lastPosition = _transform.position;
				}

				// Still return a valid vector even if the transform was destroyed, or if we are in a different thread.
				return _lastPosition;
			}
			set
			{
				// The cache always takes the value, so it carries over when the transform is linked.
				_lastPosition = value;
				if (_transform != null)
					_transform.position = value;
			}
		}

		public override Quaternion Rotation
		{
			get
			{
				if (Aux.IsMainThread && _transform != null)
				{
					return _lastRotation = _transform.rotation;
				}

				// Still return a valid vector even if the transform was destroyed, or if we are in a different thread.
				return _lastRotation;
			}
			set
			{
				_lastRotation = value;
				if (_transform != null)
					_transform.rotation = value;
			}
		}


		public Transform _transform { get; private set;  }

        public override void CleanUp()
        {
            base.CleanUp();

            if (_frame != null)
                _frame.Changed -= Change;
        }

        #region Construct

        /// <summary>
        /// Can be built off the main thread without a transform, and is linked later with
        /// LinkToTransform.
        /// </summary>
        public GlobalPositionLinkableToTransform(UniversalFrame frame)
        {
            _frame = frame;

            if (_frame != null)
                _frame.Changed += Change;
        }

        public GlobalPositionLinkableToTransform(UniversalFrame frame, Transform transform) : this(frame)
        {
            _transform = transform;
        }

	    /// <summary>
	    /// Pushes the cached pose onto the new transform, so any shifts taken while unlinked carry
	    /// over.
	    /// </summary>
	    public void LinkToTransform(Transform T)
	    {
		    _transform = T;
		    _transform.position = _lastPosition;
		    _transform.rotation = _lastRotation;
	    }

        #endregion

        /// <summary>
        /// Unlike the other variants this does not unsubscribe on a null transform; it shifts the
        /// cached values instead.
        /// </summary>
        private void Change(UniversalTransform oldCoords, UniversalTransform newCoords)
        {
            Vector3 p = Position;
            Quaternion r = Rotation;

            // Off the main thread this works on the cached pose, and the write back to the
            // transform is skipped if it is unlinked.
            _frame.ApplyShift(oldCoords, newCoords, ref p, ref r);

            Position = p;
            Rotation = r;

            CallOnShifted();
        }
        
        
        public override void ChangeFrame(UniversalFrame newFrame)
        {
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
               
                // This branch reads _transform.name when a transform is linked.
                AdvLogger.LogError($"Putting {(_transform != null ? _transform.name : "an unlinked position")} to a default position because the frame was null", LogOptions._AlertDevInGame);
            }            
            
            _frame = newFrame;
            
            CallOnShifted();
        }
    }
}
#pragma warning restore 618
