/*
 * Converts Input.mousePosition into IMGUI-style coordinates by flipping y against the screen
 * height.
 */
using UnityEngine;

namespace SeltaVel.Core.Unity {
    public static class Mouse {
        // mouse pos is bottom left but GUI is top left
        public static Vector2 MousePositionToGuiCoords() {
            Vector3 mouse = Input.mousePosition;
            return new Vector2(mouse.x, Screen.height - mouse.y);
        }

        public static Vector2 MousePositionToGuiCoords_GuiOnly() {
            Vector3 mouse = Input.mousePosition;
            mouse.y = Screen.height - mouse.y;
            // The point is also mapped through GUIUtility.ScreenToGUIPoint, which applies the
            // current GUI group and matrix.
            return GUIUtility.ScreenToGUIPoint(new Vector2(mouse.x, mouse.y));
        }
    }
}
