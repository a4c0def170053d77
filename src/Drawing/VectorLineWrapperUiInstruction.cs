/*
 * Turns a drawn element into a clickable UI item by holding optional callbacks for left click,
 * right click and hover, plus an optional tooltip object; each input method does nothing when its
 * callback is unset.
 */
using System;
using SeltaVel.Core.UiSounds;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
    public class VectorLineWrapperUiInstruction : IUiInstruction
    {
        public Rect uiRect { get; set; }

        public string tooltipString { get; set; }

        public Vector2? centralPosition { get; set; }

        public Action OnMouseOver;

        public void LeftClick()
        {
            // The beep plays only when a handler exists, so clicks on elements without a handler
            // stay silent.
            if (OnButtonPress != null)
            {
                GUISoundManager.GetSingleton().PlayBeep();
                OnButtonPress();
            }
        }

        public Action OnButtonPress;

        public Action OnButtonPressRightClick;

        public void RightClick()
        {
            if (OnButtonPressRightClick != null)
            {
                GUISoundManager.GetSingleton().PlayBeep();

                OnButtonPressRightClick?.Invoke();

            }
        }

        public IToolTip Tooltip;

        public void OnMouseHover(ITipDisplay tipDisplay)
        {
            if (OnMouseOver != null)
            {
                OnMouseOver();
            }
            // Only the Tooltip object reaches the tip display; tooltipString is not read here.
            if (Tooltip != null)
            {
                tipDisplay.SetTip(Tooltip);
            }
        }

        public Color? HighlightColor { get; set; }

        public IUiInstruction CleanUp()
        {
            return null;
        }
    }
}
