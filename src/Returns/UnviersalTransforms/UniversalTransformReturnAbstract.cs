/*
 * Base for returns that give a target as a universal transform and turn it into a point in a given
 * frame. The shared helpers convert the universal position into frame space and then add a
 * per-subclass offset. When the caller is still far away, they substitute a point along the
 * direction of travel.
 */
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.Returns.UnviersalTransforms
{
    public abstract class UniversalTransformReturnAbstract : IUniversalTransformReturn
    {
        public abstract UniversalTransform UniversalTransform { get; }
        public abstract bool Valid { get; }
        public abstract ForceOrderType OrderType { get; }
        public abstract Quaternion GetRotationInFrame(UniversalFrame frame);
        public abstract bool IsRelativeTo(object obj);

        /// <summary>
        /// When current is within distThresh of the target, the exact frame point is used;
        /// otherwise the rotation of movement from current toward the target is taken from
        /// UniversalFrameHelper, with an optional planet.
        /// </summary>
        public Vector3 GetGamespacePointOfOrderInThisFrame_UseGrossRotationIfFarAway(UniversalFrame frame,
            UniversalTransform current, Vector3 position, float distThresh, IPlanetConstants planet = null)
        {
            if (UniversalTransform.Reached(current, distThresh))
            {
                return GetGamespacePointOfOrderInThisFrame(frame);
            }
            else
            {
                var movementFrame =
                    UniversalFrameHelper.GetRotationOfMovementInFrameSpace(frame, current, UniversalTransform, planet);

                // The far-away point lies 500 units ahead of the given position along that
                // movement rotation. For example, with an identity rotation and a zero offset, a
                // position of (0,0,0) gives (0,0,500).
                return position + movementFrame * Vector3.forward * 500 + GetOffsetInFrameSpace();
            }
        }

        /// <summary>
        /// Converts the target's universal position into this frame, then adds the offset.
        /// </summary>
        public Vector3 GetGamespacePointOfOrderInThisFrame(UniversalFrame frame)
        {
            var position = frame.UniversalPositionToFramePosition(UniversalTransform.UniversalPosition);

            return position + GetOffsetInFrameSpace();
        }

        /// <summary>
        /// Defaults to no offset; subclasses can override it to shift both the exact point and the
        /// far-away point.
        /// </summary>
        public virtual Vector3 GetOffsetInFrameSpace()
        {
            return Vector3.zero;
        }
    }
}
