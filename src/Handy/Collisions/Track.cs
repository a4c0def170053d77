using UnityEngine;

namespace SeltaVel.Core.Handy.Collisions
{
    /// <summary>
    /// A straight-line path: the position at time t is Position + Velocity * t.
    /// </summary>
    public class Track
    {
        public Vector3 Position;
        public Vector3 Velocity;

        public Track(Vector3 pos, Vector3 vel)
        {
            Position = pos;
            Velocity = vel;
        }
    }
}
