/*
 * Abstract base for position returns, adding CleanUp so subclasses can drop what they reference.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
    public abstract class PositionReturnAbstract : IPositionReturn
    {
        public abstract Vector3 Position { get; }
        public abstract bool Valid { get; }
        public abstract void CleanUp();
    }
}
