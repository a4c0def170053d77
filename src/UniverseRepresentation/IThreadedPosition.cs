using SeltaVel.Core.UniverseRepresentation.Positioning;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
    /// <summary>
    /// A position that may be read from any thread: its global position and the Safe pose.
    /// </summary>
    public interface IThreadedPosition
    {
        IGlobalPosition GlobalPosition { get; }

        bool Exists { get; }

        Vector3 SafePosition { get; }

        Quaternion SafeRotation { get; }
    }

    /// <summary>
    /// A threaded position of a game object that can also turn its own local values into game
    /// space from any thread.
    /// </summary>
    public interface IThreadedGameObject : IThreadedPosition
    {
        Vector3 SafeGlobalDirectionToLocalDirection(Vector3 globalDirection);

        Vector3 SafeLocalToGlobal(Vector3 localPosition);
    }
}
