/*
 * A Unity Color result paired with a flag for whether it is valid.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns
{
    public interface IColorReturn
    {
        Color Color { get; }

        bool Valid { get; }
    }
}
