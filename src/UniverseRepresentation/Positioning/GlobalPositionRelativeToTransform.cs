/*
 * Exposes the pose of a transform picked by a delegate from the stored transform, and keeps it in
 * a UniversalFrame's coordinates as the frame moves. The delegate is called on every access with
 * Get or Set, so reads and writes may target different transforms or none. Reads refresh a cached
 * pose on the main thread and return the cache elsewhere. Change and ChangeFrame rebase whatever
 * transform the delegate selects at that moment.
 */
using System;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning
{
    public class GlobalPositionRelativeToTransform : GlobalPositionAbstract
    {
	    private Vector3 _cachedPosition;
	    private Quaternion _cachedRotation;
	    

		public enum GetSet     
        {
            Get,Set
        }

        private readonly Transform _transform;

        /// <summary>
        /// May return null; a read then falls back to the cache and a write is dropped.
        /// </summary>
        private readonly Func<Transform, GetSet, Transform> _fnGetTransformOfInterest;
        
		public override Vector3 Position
        {
            get
            {
                // Transforms are touched only when Aux.IsMainThread is true, and other threads get
                // the last cached value.
                if (Aux.IsMainThread && _transform != null)
                {
                    Transform tI = _fnGetTransformOfInterest(_transform, GetSet.Get);
                    
                    if(tI != null)
                        return _cachedPosition = tI.position;
                }
                
                // Still return a valid vector even if the transform was destroyed, or if we are in a different thread.
                return _cachedPosition;
            }
			set
            {
                // The cache changes only when a target transform exists, so a write with no target
                // leaves the old cached value in place.
                if (_transform != null)
                {
                    var tI = _fnGetTransformOfInterest(_transform, GetSet.Set);

                    if (tI != null)
					    tI.position = _cachedPosition = value;
                }
            }
        }

        public override Quaternion Rotation
        {
            get
            {
                if (Aux.IsMainThread)
                {
                    if (_transform != null)
                    {
                        Transform tI = _fnGetTransformOfInterest(_transform, GetSet.Get);

                        if (tI != null)
                            return _cachedRotation = tI.rotation;
                    }

                    // Unlike Position, a main-thread read with no target returns identity instead
                    // of the cached rotation.
                    return Quaternion.identity;
                }
                // Still return a valid rotation if we are in a different thread.
                return _cachedRotation;
            }
			set
            {
                if (_transform != null)
                {
                    var tI = _fnGetTransformOfInterest(_transform, GetSet.Set);

                    if (tI != null)
                        tI.rotation = _cachedRotation = value;
                }
            }
        }

		public GlobalPositionRelativeToTransform(UniversalFrame frame, Transform transform, Func<Transform, GetSet, Transform> fnGetTransformOfInterest) 
        {
            _frame = frame;
            _transform = transform;
	        // The cache is seeded from the stored transform itself, not from the delegate's
	        // target, and _transform is dereferenced here, so it must not be null.
	        _cachedRotation = _transform.rotation;
	        _cachedPosition = _transform.position;
            _fnGetTransformOfInterest = fnGetTransformOfInterest;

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
	        if (_transform == null) // The transform will immediately destroyed, unsubscribe.
	        {
		        _frame.Changed -= Change;
	        }
	        else
	        {
		        // These reads and the writes below go through the delegate, so the shift applies
		        // to the transform it selects at this moment.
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

            // The conversion runs from the old frame's current Coords to the new frame's Coords,
            // so the object keeps its universal pose across the switch.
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
            
            // Set only after the conversion above, which reads the old frame.
            _frame = newFrame;
            
            CallOnShifted();
        }
		
    }
}
