/*
 * Tests camera helpers: CamTrans projects game points into GUI coordinates and bounds vertex
 * lists, CamCopy copies settings with range limits, capture classes produce textures of a set
 * size, and frame integrators average frames. Each camera is given a render texture, so its pixel
 * size comes from that texture and the projected numbers below follow from it.
 */
using System.Collections.Generic;
using SeltaVel.Core.Cameras;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Universe
{
    public class CamerasTests : UniverseWorld
    {
        private static Camera MakeCamera(int width, int height)
        {
            var cam = new GameObject("camera").AddComponent<Camera>();
            // The 200×100 texture fixes the pixel size that the projection traces below use.
            cam.targetTexture = new RenderTexture(width, height, 24);
            return cam;
        }

        [Fact]
        public void GamePointsInFrontOfTheCameraLandOnTheGuiScreenAndOthersAreRefused()
        {
            Camera cam = MakeCamera(200, 100);
            // A vertical field of view of 90° puts the view's half-height at the distance ahead
            // (tan 45° = 1).
            cam.fieldOfView = 90;
            ICamTrans camTrans = new CamTrans(cam);

            // At 10 ahead the view is 20 high and 40 wide; GUI y counts down from the top.
            Near(new Vector3(100, 50, 0), camTrans.GameToScreen(new Vector3(0, 0, 10), out bool okay), 1e-3f);
            Assert.True(okay);
            // (10, 5, 10) sits half of the 40-wide view to the right and half of the 20-high view
            // up: x = 100 + 50 = 150, screen y = 75, and GUI y = 100 − 75 = 25.
            Near(new Vector3(150, 25, 0), camTrans.GameToScreen(new Vector3(10, 5, 10), out okay), 1e-3f);
            // Passing false leaves y in screen space, counting up from the bottom.
            Near(new Vector3(150, 75, 0), camTrans.GameToScreen(new Vector3(10, 5, 10), out okay, false), 1e-3f);

            // A point behind the camera gives the (−10000, −10000) marker and sets okay to false.
            Assert.Equal(new Vector2(-10000, -10000), camTrans.GameToScreen(new Vector3(0, 0, -5), out okay));
            Assert.False(okay);
            Assert.Equal(Vector3.forward, camTrans.Forward);
        }

        [Fact]
        public void TheGuiRectBoundsTheGivenPointsWithTwoPixelsSpare()
        {
            Camera cam = MakeCamera(200, 100);
            cam.orthographic = true;
            cam.orthographicSize = 5;
            // The first vertex is left out by the start index of 1. Orthographic size 5 makes the
            // view 10 high and 20 wide, so (5, 2.5, 10) lands at screen (150, 75). The GUI box
            // spans x 50–150 and y 25–75, and 2 pixels on each side give 48, 23, 104, 54.
            var verts = new List<Vector3> { new Vector3(99, 99, 99), new Vector3(0, 0, 10), new Vector3(5, 2.5f, 10), new Vector3(-5, -2.5f, 10) };

            // Screen points (100,50), (150,75) and (50,25); GUI y is 100 minus screen y.
            Assert.Equal(new Rect(48, 23, 104, 54), new CamTrans(cam).CalculateGUIRectProper(verts, 1, 4));
        }

        [Fact]
        public void CopiedCamerasKeepTheirClipPlanesInRange()
        {
            Camera src = MakeCamera(10, 10);
            src.farClipPlane = 50000;
            src.nearClipPlane = 0.01f;
            src.fieldOfView = 35;
            src.aspect = 1.5f;
            src.orthographic = true;
            src.orthographicSize = 7;
            src.clearFlags = CameraClearFlags.SolidColor;
            src.backgroundColor = Color.red;
            Camera dest = MakeCamera(10, 10);

            CamCopy.CopyCamData(src, dest);
            // A null destination is accepted without throwing.
            CamCopy.CopyCamData(src, null);

            // The far plane of 50000 comes back as 10000 and the near plane of 0.01 as 0.2; every
            // other setting is copied unchanged.
            Assert.Equal((10000f, 0.2f, 35f, 1.5f, true, 7f, CameraClearFlags.SolidColor, Color.red),
                (dest.farClipPlane, dest.nearClipPlane, dest.fieldOfView, dest.aspect, dest.orthographic, dest.orthographicSize, dest.clearFlags, dest.backgroundColor));
        }

        [Fact]
        public void CapturesAreBlankTexturesOfTheAskedSize()
        {
            Camera cam = MakeCamera(10, 10);
            IRenderToTexture toTexture = new RenderToTextureUsingRenderTexture(cam, 64, 32);
            // The constructor gives the camera a new 64×32 target texture in place of its own.
            Assert.Equal((64, 32), (cam.targetTexture.width, cam.targetTexture.height));
            Texture2D image = toTexture.CaptureImage();
            Assert.Equal((64, 32), (image.width, image.height));

            Screen.width = 40;
            Screen.height = 30;
            // A screen of 40×30 at a scale of 2 gives an 80×60 shot.
            Texture2D shot = new RenderToTextureScreenShot(2).CaptureImage();
            Assert.Equal((80, 60), (shot.width, shot.height));
        }

        private static Texture2D Frame(Color first, Color second)
        {
            var t = new Texture2D(2, 1);
            t.SetPixels(new[] { first, second });
            return t;
        }

        private static void NearColor(Color expected, Color actual)
        {
            // Alpha must be exactly 1, so averaged images are expected to be fully opaque.
            Assert.True(Mathf.Abs(expected.r - actual.r) < 1e-3f && Mathf.Abs(expected.g - actual.g) < 1e-3f && Mathf.Abs(expected.b - actual.b) < 1e-3f && actual.a == 1, "expected " + expected + ", got " + actual);
        }

        [Fact]
        public void IntegratorsAverageTheFramesTheyHold()
        {
            var integrator = new FrameIntegrator(2);
            integrator.AddFrame(Frame(new Color(1, 0, 0.2f), Color.black));
            integrator.AddFrame(Frame(new Color(0.6f, 0.4f, 0.6f), new Color(0.4f, 0.8f, 0.4f)));
            Color[] averaged = integrator.ProduceIntegratedImage().GetPixels();
            // With two frames the average of (1, 0, 0.2) and (0.6, 0.4, 0.6) is (0.8, 0.2, 0.4),
            // and the average of black and (0.4, 0.8, 0.4) is (0.2, 0.4, 0.2).
            NearColor(new Color(0.8f, 0.2f, 0.4f), averaged[0]);
            NearColor(new Color(0.2f, 0.4f, 0.2f), averaged[1]);
            // Producing the image starts a new batch.
            Assert.Equal(0, integrator.FramesInStore);
            integrator.AddFrame(Frame(Color.white, Color.white));
            // A single white frame averages to white, so the frames from before the reset no
            // longer count.
            NearColor(Color.white, integrator.ProduceIntegratedImage().GetPixels()[0]);

            // A rolling integrator keeps only the latest frames.
            var rolling = new FrameIntegratorRolling(2);
            rolling.AddFrame(Frame(Color.white, Color.white));
            rolling.AddFrame(Frame(new Color(1, 0, 0.2f), Color.black));
            // This third frame pushes out the white one, leaving the same two frames as above and
            // the same (0.8, 0.2, 0.4).
            rolling.AddFrame(Frame(new Color(0.6f, 0.4f, 0.6f), Color.black));
            Assert.Equal(2, rolling.FramesInStore);
            NearColor(new Color(0.8f, 0.2f, 0.4f), rolling.ProduceIntegratedImage().GetPixels()[0]);
        }
    }
}
