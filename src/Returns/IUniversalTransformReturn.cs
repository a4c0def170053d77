/*
 * A validated UniversalTransform with an order type, which gives its point of order and its
 * rotation in a chosen UniversalFrame. The far-away variant also takes the current coordinates,
 * the current game-space position, a distance threshold and an optional planet that defaults to
 * null.
 */
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.Returns
{
    public interface IUniversalTransformReturn
    {
        UniversalTransform UniversalTransform { get; }

        bool Valid { get; }

        ForceOrderType OrderType { get; }

        bool IsRelativeTo(object obj);

        Vector3 GetGamespacePointOfOrderInThisFrame(UniversalFrame frame);

        Vector3 GetGamespacePointOfOrderInThisFrame_UseGrossRotationIfFarAway(UniversalFrame frame, UniversalTransform currentCoords,
            Vector3 gameSpacePositionNow, float distThresh, IPlanetConstants planet = null);

        Quaternion GetRotationInFrame(UniversalFrame frame);
    }
}
