/*
 * Placeholder force request interface that applies nothing. Force requests and hit queries only
 * log a developer warning, GetHit reports no hit with a default RaycastHit, and ConstructsClose is
 * always false.
 */
namespace SeltaVel.Core.Wheels
{
    using SeltaVel.Core.Logger;
    using UnityEngine;

    public class DummyForceRequestInterface : IForceRequestInterface
    {
        public void RequestForce(Vector3 force, Vector3 position)
        {
            AdvLogger.LogWarning("Set up the wheel controller's force request interface", LogOptions._AlertDevInGameOnHudOnly);
        }

        public bool GetHit(Vector3 outPoint, Vector3 direction, float range, out RaycastHit hitPoint)
        {
            hitPoint = new RaycastHit();
            AdvLogger.LogWarning("Set up the wheel controller's force request interface", LogOptions._AlertDevInGameOnHudOnly);
            return false;
        }

        public bool ConstructsClose => false;
    }
}
