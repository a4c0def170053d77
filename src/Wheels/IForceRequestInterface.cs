namespace SeltaVel.Core.Wheels
{
    using UnityEngine;

    /// <summary>
    /// What a wheel asks of the body it is fitted to: apply a force at a point, cast for the ground,
    /// and say whether constructs are close.
    /// </summary>
    public interface IForceRequestInterface
    {
        void RequestForce(Vector3 force, Vector3 position);

        bool GetHit(Vector3 outPoint, Vector3 direction, float range, out RaycastHit hitPoint);

        bool ConstructsClose { get; }
    }
}
