using System;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning
{
    /// <summary>
    /// A pose kept in a frame that follows the frame's shifts (see GlobalPositionAbstract).
    /// </summary>
    public interface IGlobalPosition
    {
        Vector3 Position { get; set; }

        Quaternion Rotation { get; set; }

        UniversalFrame GetFrame();

        UniversalTransform GetCoord();

        UniversalTransform GetCoordOfLocalPoint(Vector3 localPoint, Quaternion localRotation);

        void RegisterForOnShiftedEvent(Action a);

        void CleanUp();
    }
}
