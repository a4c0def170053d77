using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning.Frames
{
    /// <summary>
    /// The frame's planet, with UniversalTransform's altitude and gravity maths done for points
    /// given in the frame. The frame is read live rather than the coords it was made at, so a
    /// point is placed by the frame's current coords even after InvisiblyMoveFrame.
    /// </summary>
    public class FramePlanetInfo
    {
        private readonly UniversalFrame _frame;

        public IPlanetConstants Planet { get; }

        public FramePlanetInfo(IPlanetConstants planet, UniversalFrame frame, UniversalTransform coords)
        {
            Planet = planet;
            _frame = frame;
        }

        public float AltitudeAtThisFramePos(PosRot framePosition)
        {
            return new UniversalTransform(_frame.FramePositionToUniversalPosition(framePosition.Pos), Quaternion.identity)
                .CalculateHeightAboveSeaLevel(Planet);
        }

        /// <summary>
        /// Towards the planet centre, in frame space.
        /// </summary>
        public Vector3 GravityDirectionAtThisFramePos(PosRot framePosition)
        {
            Vector3d universal = _frame.FramePositionToUniversalPosition(framePosition.Pos);
            return _frame.UniversalDirectionToFrameDirection((Planet.PlanetCentre - universal).normalized.ToSingle());
        }

        /// <summary>
        /// Moves the point along its vertical (straight up on a flat world, away from the centre
        /// otherwise) to the given altitude; the rotation is kept.
        /// </summary>
        public PosRot MoveFramePointToAltitude(PosRot framePosition, float altitude)
        {
            Vector3d universal = _frame.FramePositionToUniversalPosition(framePosition.Pos);

            if (Planet.FlatWorld)
                universal.y = Planet.PlanetCentre.y + altitude;
            else
                universal = Planet.PlanetCentre + (universal - Planet.PlanetCentre).normalized * (Planet.PlanetRadius + altitude);

            return new PosRot(_frame.UniversalPositionToFramePosition(universal), framePosition.Rot);
        }
    }
}
