/*
 * Block state that the return types read: whether it is alive and not deleted, its world position
 * and rotation, its construct's forward direction and existence, and its team.
 */
using SeltaVel.Core.Id;
using UnityEngine;

namespace SeltaVel.Core.Returns.Interfaces
{
    public interface IBlockForReturns
    {
        bool IsAlive { get; }

        bool IsNotDeleted { get; }

        Quaternion GameWorldRotation { get; }

        Vector3 GameWorldPosition { get; }

        Vector3 MainConstructForward { get; }

        bool ConstructExists { get; }
        ObjectId GetTeam();
    }
}
