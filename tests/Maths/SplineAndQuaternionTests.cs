/*
 * Checks the spline builders and the engine-free quaternion helpers against worked numbers and
 * against the engine's own Quaternion results. Four control points are sampled twice per piece,
 * and the float curve is read back through a LineRenderer, while the double and Vector2 builders
 * are compared point for point against the same expected list. The quaternion tests compare
 * rotations with SameRotation, so a helper may return either sign of a quaternion. The
 * QuaternionSafe test sets the shared static Get.IsUnitTesting flag and restores it afterwards.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Maths
{
    public class SplineAndQuaternionTests
    {
        // Control points (0,0) (2,2) (4,0) (6,2): two quadratic pieces between the edge midpoints
        // (1,1) → (3,1) with handle (2,2), then (3,1) → (5,1) with handle (4,0). With two samples
        // per piece the first piece is read at t = 0 and ½ and the last at t = 0 and 1, and the
        // Bezier midpoint is ¼·start + ½·handle + ¼·end.
        private static readonly Vector3[] Expected =
        {
            new Vector3(1, 1, 0), new Vector3(2, 1.5f, 0), new Vector3(3, 1, 0), new Vector3(5, 1, 0)
        };

        [Fact]
        public void SplinesPassThroughEdgeMidpointsAndReachTheLineRenderer()
        {
            var spline = new SplineCurve(new[] { new Vector3(0, 0, 0), new Vector3(2, 2, 0), new Vector3(4, 0, 0), new Vector3(6, 2, 0) }, 2);
            spline.CreateSplineCurve();
            var line = new GameObject("spline").AddComponent<LineRenderer>();
            spline.UpdateLineRenderer(line);

            // Two pieces with two samples each give four positions, and the last piece is read up
            // to t = 1, which is why the curve reaches (5,1) rather than stopping at its midpoint.
            Assert.Equal(4, line.positionCount);
            for (int i = 0; i < 4; i++)
            {
                // Only x and y are checked because every control point lies in the z = 0 plane.
                Assert.Equal(Expected[i].x, line.GetPosition(i).x, 5);
                Assert.Equal(Expected[i].y, line.GetPosition(i).y, 5);
            }

            // The double and Vector2 builders get the same control points and must give the same
            // four points as the float curve.
            var doubles = new SplineCurveDouble(new[] { new Vector3d(0, 0, 0), new Vector3d(2, 2, 0), new Vector3d(4, 0, 0), new Vector3d(6, 2, 0) }, 2);
            doubles.CreateSplineCurve();
            Vector2[] flat = SplineCurve2d.Make(new[] { new Vector2(0, 0), new Vector2(2, 2), new Vector2(4, 0), new Vector2(6, 2) }, 2);
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(Expected[i].x, doubles.SplinePoints[i].x, 5);
                Assert.Equal(Expected[i].y, doubles.SplinePoints[i].y, 5);
                Assert.Equal(Expected[i].x, flat[i].x, 5);
                Assert.Equal(Expected[i].y, flat[i].y, 5);
            }
        }

        [Fact]
        public void SplinesNeedThreeControlPoints()
        {
            Assert.Throws<System.ArgumentException>(() => new SplineCurve(2, 4));
            // A null array throws ArgumentNullException, which is more specific than the
            // ArgumentException the other two calls expect.
            Assert.Throws<System.ArgumentNullException>(() => new SplineCurve(null, 4));
            Assert.Throws<System.ArgumentException>(() => SplineCurve2d.Make(new Vector2[2], 4));
        }

        /// <summary>
        /// For unit quaternions |dot| is 1 only when both describe one rotation: identity (0,0,0,1)
        /// against (0,0,0,-1) gives dot -1, and abs 1 passes.
        /// </summary>
        private static void SameRotation(Quaternion expected, Quaternion got)
        {
            // q and -q are the same rotation.
            float dot = expected.x * got.x + expected.y * got.y + expected.z * got.z + expected.w * got.w;
            Assert.Equal(1f, Mathf.Abs(dot), 4);
        }

        [Fact]
        public void EngineFreeQuaternionMathsAgreesWithTheEngine()
        {
            SameRotation(Quaternion.Euler(30, 50, -70), QuaternionExtensions.Euler(30, 50, -70));
            // The axis has length 5, so the helper has to reach the engine's answer without being
            // given a unit axis.
            SameRotation(Quaternion.AngleAxis(90, new Vector3(0, 0, 5)), QuaternionExtensions.AngleAxis(90, new Vector3(0, 0, 5)));
            var forward = new Vector3(1, 2, -3);
            SameRotation(Quaternion.LookRotation(forward, Vector3.up), QuaternionExtensions.LookRotation(forward, Vector3.up));
            // Looking straight back along -z is a half turn, a special case for look-rotation
            // code.
            SameRotation(Quaternion.LookRotation(new Vector3(0, 0, -1), Vector3.up), QuaternionExtensions.LookRotation(new Vector3(0, 0, -1), Vector3.up));

            // A turn followed by its inverse is no turn.
            var q = Quaternion.Euler(10, 20, 30);
            SameRotation(Quaternion.identity, q * q.Inverse());
            var doubled = new Quaternion(0, 0, 0, 2);
            // Dividing by the length 2 gives exactly (0,0,0,1), so w is compared without a
            // tolerance.
            QuaternionExtensions.Normalize(ref doubled);
            Assert.Equal(1f, doubled.w);

            // Halfway from no turn to 90° about y is 45° about y: (0, sin 22.5°, 0, cos 22.5°).
            var half = QuaternionExtensions.Slerp(Quaternion.identity, Quaternion.Euler(0, 90, 0), 0.5f);
            Assert.Equal(0.38268f, half.y, 4);
            Assert.Equal(0.92388f, half.w, 4);

            // Moving 30° at most from no turn towards 90° about y gives 30° about y.
            SameRotation(Quaternion.Euler(0, 30, 0), QuaternionExtensions.RotateTowards(Quaternion.identity, Quaternion.Euler(0, 90, 0), 30));
        }

        [Fact]
        public void QuaternionSafeGivesTheEngineAnswersOutsideTheGame()
        {
            // The flag is static and shared, so it is saved here and restored in finally, even
            // when an assertion fails.
            bool saved = Get.IsUnitTesting;
            try
            {
                Get.IsUnitTesting = true;
                Assert.False(Get.IsInGame);

                var q = Quaternion.Euler(30, 50, -70);
                Vector3 engine = q.eulerAngles;
                Vector3 safe = QuaternionSafe.eulerAngles(q);
                // The engine reports each angle in [0, 360): -70 reads as 290.
                Assert.Equal(290f, engine.z, 3);
                Assert.Equal(engine.x, safe.x, 3);
                Assert.Equal(engine.y, safe.y, 3);
                Assert.Equal(engine.z, safe.z, 3);

                // Each QuaternionSafe call is compared with the engine call of the same name.
                SameRotation(Quaternion.Inverse(q), QuaternionSafe.Inverse(q));
                SameRotation(Quaternion.Euler(30, 50, -70), QuaternionSafe.Euler(30, 50, -70));
                SameRotation(Quaternion.AngleAxis(40, Vector3.right), QuaternionSafe.AngleAxis(40, Vector3.right));
                SameRotation(Quaternion.LookRotation(Vector3.right, Vector3.up), QuaternionSafe.LookRotation(Vector3.right, Vector3.up));
            }
            finally
            {
                Get.IsUnitTesting = saved;
            }
        }
    }
}
