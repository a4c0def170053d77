/*
 * An aimer takes own and target velocities and a lob flag, then returns an outcome plus an aiming
 * direction.
 */
using UnityEngine;

namespace SeltaVel.Core.Ballistics.External.AimingWithDrag
{
    public interface IAimer
    {
        Vector3 OwnShipVelocity { get; set; }

        Vector3 TargetVelocity { get; set; }

        AimOutcome Calculate( out Vector3 dir );

        bool LobIt { get; set; }
    }
}
