/*
 * Joins the position and rotation returns; its own Valid removes the ambiguity between the two
 * bases.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns
{
    public interface IPositionAndRotationReturn : IPositionReturn, IRotationReturn
    {
        bool Valid { get; }

        Matrix4x4 localToWorldMatrix { get; }
    }
}
