/*
 * A clickable UI element with a screen rectangle, an optional centre, left and right click
 * handlers, tooltip text, hover handling through a tip display, an optional highlight colour, and
 * a CleanUp step.
 */
using System;
using SeltaVel.Core.Costs;
using SeltaVel.Core.Id;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
    public interface IUiInstruction
    {
        Rect uiRect { get; set; }

        Vector2? centralPosition { get; set; }

        void LeftClick();

        void RightClick();

        String tooltipString { get; }

        void OnMouseHover( ITipDisplay tipDisplay );

        Color? HighlightColor { get; }

        IUiInstruction CleanUp();
    }
}
