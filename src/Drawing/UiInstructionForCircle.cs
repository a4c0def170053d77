/*
 * Converts a circle given in game coordinates into a screen-space centre and radius once, at
 * construction, and then hit-tests the mouse against that circle's outline; subclasses supply
 * DisplayTip.
 */
using SeltaVel.Core.Constants;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
    public abstract class UiInstructionForCircle : IUiInstructionForShape
    {
        public abstract void DisplayTip();

        private Vector2 CentralPosition { get; }

        public bool CompareMousePosition(Vector2 currentMousePosition)
        {
            var current = ( currentMousePosition - CentralPosition ).magnitude;

            // True only within 5 screen units of the outline, not anywhere inside the disc: with
            // radius 50, a distance of 47 passes and one of 40 fails.
            return Mathf.Abs(current - radius) < 5;
        }

        public float radius { get; }

        public UiInstructionForCircle(Vector3 gpOfCentre, float gameRadius)
        {
            var cam = Get.CamData;

            CentralPosition = cam.CameraTransformer.GameToScreen(gpOfCentre, out bool onScreen, true);
            // The screen radius is the on-screen distance from the centre to a point gameRadius
            // along the game x axis.
            radius = ( cam.CameraTransformer.GameToScreen(gpOfCentre + new Vector3(gameRadius, 0, 0), out onScreen, true) - CentralPosition ).magnitude;
        }
    }
}
