/*
 * A Unity position with a validity flag and a CleanUp step.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns
{
    public interface IPositionReturn
    {
        Vector3 Position { get; }

        bool Valid { get; }

        void CleanUp();
    }
}
