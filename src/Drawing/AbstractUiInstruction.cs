/*
 * Base for UI instructions: stores the rectangle, centre, tooltip text and highlight colour, gives
 * no-op click and hover handlers to override, and leaves only CleanUp for subclasses to implement.
 */
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
    public abstract class AbstractUiInstruction : IUiInstruction
    {
        public Rect uiRect { get; set; }

        public Vector2? centralPosition { get; set; }

        public virtual void LeftClick()
        {
        }

        public virtual void RightClick()
        {
        }

        public string tooltipString { get; set; }

        public virtual void OnMouseHover(ITipDisplay tipDisplay)
        {
        }

        public Color? HighlightColor { get; set; }

        public abstract IUiInstruction CleanUp();
    }
}
