using UnityEngine;

namespace SeltaVel.Core
{
    /// <summary>
    /// Modifier keys as held this frame; either key of a pair counts.
    /// </summary>
    public static class OptionsListener
    {
        public static bool ShiftHeld => Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);

        public static bool CtrlHeld => Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
    }
}
