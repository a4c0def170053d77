/*
 * Tests whether the mouse is over a shape and shows its tip.
 */
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
    public interface IUiInstructionForShape
    {
        bool CompareMousePosition( Vector2 currentMousePosition );

        void DisplayTip();
    }
}
