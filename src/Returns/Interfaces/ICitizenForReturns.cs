/*
 * Citizen data that the return types read: the not-deleted flag, global position and team.
 */
using SeltaVel.Core.Id;
using UnityEngine;

namespace SeltaVel.Core.Returns.Interfaces
{
    public interface ICitizenForReturns
    {
        bool NotDeleted { get; }

        Vector3 GlobalPosition { get; }
        ObjectId GetTeam();
    }
}
