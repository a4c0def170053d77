using System;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Threading;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning.Frames
{
    /// <summary>
    /// A moving local origin in universal space, oriented to the nearest planet's surface;
    /// listeners are moved along with it.
    /// </summary>
    public class UniversalFrame
    {
	    /// <summary>
	    /// Starts with an empty handler so Invoke never meets a null delegate.
	    /// </summary>
	    public event Action<UniversalTransform, UniversalTransform> Changed = (oldCoords, newCoords) => { };

	    public UniversalTransform Coords { get; private set; }
	    
	    private FramePlanetInfo _planetInfo;


        public UniversalFrame(UniversalTransform coords)
        {
            Coords = coords;
        }

        public Vector3 LastShift { get; set; }

        public bool MoveFrame(UniversalTransform newCoords)
        {
            //Done to prevent invoking changed and various other things like that
            if (newCoords != Coords)
            {
                Vector3 shift = new Vector3(0, 0, 0);
                Quaternion rotation = Quaternion.identity;
                // Shifting the local origin gives where the old origin lands in the new frame,
                // kept as LastShift.
                ApplyShift(Coords, newCoords, ref shift, ref rotation);

                LastShift = shift;

                // Handlers run while Coords still holds the old value; they receive both the old
                // and new coordinates.
                Changed.Invoke(Coords, newCoords);

                new GameEvents().__FrameShifted(this, Coords, newCoords, Coords.UniversalPosition - newCoords.UniversalPosition); 
                
                Coords = newCoords;
                // Orientation and planet info depend on Coords, so both caches are cleared on
                // every move.
                _frameOrientationCalculated = false;

                _planetInfo = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Generally you should call MoveFrame to make sure all the global positions get updated, this will invisibly move the frame
        /// leaving anything in frame relative coords incorrect and things may look odd
        /// 
        /// It is done like this for performance efficiency when moving a planet. Since moving a planet means moving everything
        /// on it anyway, it is possible to stop the frame updating
        /// 
        /// </summary>
        /// <param name="newCoords"></param>
        public void InvisiblyMoveFrame(UniversalTransform newCoords)
        {
            // Only the cached orientation is cleared here; PlanetInfo keeps its old value.
            Coords = newCoords;
            _frameOrientationCalculated = false;
        }

        private bool _frameOrientationCalculated = false;
        private Quaternion _frameOrientation = Quaternion.identity;
        public Quaternion FrameOrientation
        {
            get
            {
                if (!_frameOrientationCalculated)
                {
                    _frameOrientation = _frameOrientation = GenerateFrameOrientation(Coords);
                    _frameOrientationCalculated = true;
                }

                return _frameOrientation;
            }
        }

        /// <summary>
        /// Adjusts the vector3 framePosition from the oldCoords to the newCoords by doing both vector->Astro and Astro->vector
        /// </summary>
        public void ApplyShift(UniversalTransform oldCoords, UniversalTransform newCoords, ref Vector3 framePostion, ref Quaternion frameRotation)
        {
            // Both orientations are rebuilt from scratch rather than taken from the cache, since
            // either side may differ from the current Coords.
            Quaternion oldFrameOrientation = GenerateFrameOrientation(oldCoords);
            Quaternion newFrameOrientation = GenerateFrameOrientation(newCoords);
            
            Vector3d absolutePosition = Transforms.LocalToGlobal(framePostion, oldCoords.UniversalPosition, oldFrameOrientation);
            Quaternion absoluteRotation = Transforms.LocalRotationToGlobalRotation(frameRotation, oldFrameOrientation);

            Vector3 newFramePosition = Transforms.GlobalToLocal(absolutePosition, newCoords.UniversalPosition, newFrameOrientation);
            Quaternion newFrameRotation = Transforms.GlobalRotationToLocalRotation(absoluteRotation, newFrameOrientation);

            framePostion = newFramePosition;
            frameRotation = newFrameRotation;
        }

        public UniversalTransform GetCoord(Vector3 localPositionInFrame, Quaternion localRotationInFrame)
        {
            Vector3d pos = Coords.UniversalPosition + FrameOrientation * localPositionInFrame;
            Quaternion rot = Transforms.LocalRotationToGlobalRotation(localRotationInFrame, FrameOrientation);

            return new UniversalTransform(pos, rot);
        }

	    #region Planet

	    //the planet info is cleared from the cache when moving the frame
	    public FramePlanetInfo PlanetInfo
	    {
		    get
		    {
			    // Built lazily and cleared by MoveFrame.
			    return _planetInfo ?? (_planetInfo = new FramePlanetInfo(PlanetList.ClosestPlanet(Coords.UniversalPosition), this, Coords));
		    }
	    }

	    protected Quaternion GenerateFrameOrientation(UniversalTransform frame)
        {
            // The nearest planet is found from the frame argument, so old and new orientations in
            // a shift each use their own planet.
            IPlanetConstants closestPlanet= PlanetList.ClosestPlanet(frame.UniversalPosition);

            if (closestPlanet.FlatWorld)
            {
                return Quaternion.identity;
            }
            
            Vector3d camCord = frame.UniversalPosition;   
            Vector3d planetCenter = closestPlanet.PlanetCentre;
            
            Vector3d upVector = (camCord - planetCenter).normalized;
            
            // Projects the position onto the planet surface; a point above the surface is moved 10
            // units along +Y and projected back, giving a tangent that points roughly toward +Y.
            Vector3d origin = (camCord - planetCenter).normalized * closestPlanet.PlanetRadius;
                
            //Add 10 altitude so that there is a small gap to get the "Forward" vector.
            Vector3d originAbove = origin + new Vector3d(0, 10, 0);

            originAbove = originAbove.normalized * closestPlanet.PlanetRadius;
                
            Vector3d forwardVector = (originAbove - origin).normalized;                
                
            // Up is the direction away from the planet centre and forward is the tangent; this is
            // undefined right at the centre or straight above a pole on the Y axis.
            return Quaternion.LookRotation(forwardVector.ToSingle(), upVector.ToSingle());
        }

        /// <summary>
        /// Given a orientation and a universal position, generate a vector that describes the new position that is local to the universal frame orientation
        /// </summary>
        /// <param name="universalPosition"></param>
        /// <returns></returns>
        public Vector3 UniversalPositionToFramePosition(Vector3d universalPosition)
        {
            return Transforms.GlobalToLocal(universalPosition, Coords.UniversalPosition, FrameOrientation);
        }

        public Vector3d FramePositionToUniversalPosition(Vector3 framePosition)
        {
            return Transforms.LocalToGlobal(framePosition, Coords.UniversalPosition, FrameOrientation);
        }
        /// <summary>
        /// LocalPositionToUniversalPosition but for directions, which will also factor in axiom-creep
        /// </summary>
        public Vector3 UniversalDirectionToFrameDirection(Vector3 universalDirection)
        {
            return Transforms.GlobalDirectionToLocalDirection(universalDirection, FrameOrientation);
        }

        public Vector3 FrameDirectionToUniversalDirection(Vector3 frameDirection)
        {
            return Transforms.LocalDirectionToGlobalDirection(frameDirection, FrameOrientation);
        }

        public Quaternion UniversalRotationToFrameRotation(Quaternion universalRotation)
        {
            return Transforms.GlobalRotationToLocalRotation(universalRotation, FrameOrientation);
        }

        public Quaternion FrameRotationToUniversalRotation(Quaternion frameRotation)
        {
            return Transforms.LocalRotationToGlobalRotation(frameRotation, FrameOrientation);
        }

        #endregion
    }

    public static class UniversalFrameHelper
    {
        public static Quaternion GetRotationOfMovementInFrameSpace(UniversalFrame frame, UniversalTransform current, UniversalTransform order, IPlanetConstants planet = null)
        {
            if (frame == null)
                throw new ArgumentException("The frame is null");


            AzEl cordFromAzEl = current.CalculateAzEl(planet);
            AzEl cordToAzEl = order.CalculateAzEl(planet);
            
            Quaternion wantedFacing;

            // Within 500 altitude and more than 15 apart, the path follows the planet's curve;
            // otherwise the straight-line direction is used.
            if (cordFromAzEl.Altitude < 500 && cordFromAzEl.DistanceFrom(cordToAzEl) > 15)
            {
                // With no planet given, the planet nearest the current position is used.
                if (planet == null)
                    planet = current.ClosestPlanet;
                
                wantedFacing = new SphereMaths(planet.PlanetRadius).RotationOfTravelInScene(cordFromAzEl.Az, cordFromAzEl.El, cordToAzEl.Az, cordToAzEl.El);
            }
            else
            {

                // arounding of positions is ok because we only want the direction they are facing in anyway.
                Vector3 posdif = (order.UniversalPosition - current.UniversalPosition).ToSingle();
                wantedFacing = Quaternion.LookRotation(frame.UniversalDirectionToFrameDirection(posdif), Vector3.up);
            }
            return wantedFacing;
        }
    }
}
