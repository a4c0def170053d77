/*
 * A pool with a Unity location and transform that can be torn down.
 */
using UnityEngine;

namespace SeltaVel.Core.Pooling
{
    public interface IPool
    {
        Vector3 PoolLocation { get; }

        Transform PoolTransform { get; }

        void TearDown();
    }
}
