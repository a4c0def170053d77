/*
 * Construct data that the return types read: existence, velocity, safe position and rotation,
 * centre of mass, and team.
 */
using SeltaVel.Core.Id;
using UnityEngine;

namespace SeltaVel.Core.Returns.Interfaces
{
    public interface IConstructForReturns
    {
        bool Exists { get; }

        Vector3 Velocity { get; }

        Quaternion SafeRotation { get; }

        Vector3 SafePosition { get; }

        Vector3 CentreOfMass { get; }
        ObjectId GetTeam();
    }
}
