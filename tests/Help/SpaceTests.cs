using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Help
{
    public class SpaceTests : HelpWorld
    {
        private static readonly Quaternion Yaw90 = Quaternion.Euler(0, 90, 0);

        [Fact]
        public void AnglesWrapAndMeasureDirections()
        {
            Assert.Equal(-90f, Angles.FixRot180To180(270f));
            Assert.Equal(270f, Angles.FixRot(-90f));
            Assert.Equal(20f, Angles.SmallestAngle(350f, 10f));
            Assert.Equal(-20f, Angles.SmallestAngle(10f, 350f));
            float target = 170f;
            Angles.PrepareAnglesForPid(ref target, -170f);
            Assert.Equal(-190f, target);

            // Azimuth is measured from +z towards +x; up is a negative elevation.
            Assert.Equal(90f, Angles.Azi(Vector3.right), 3);
            Assert.Equal(-45f, Angles.Eli(new Vector3(0, 1, 1)), 3);
            Assert.Equal(-90f, Angles.Azimuth(Vector3.right, Vector3.forward), 3);
            Assert.Equal(90f, Angles.SignedAngleInPlane(Vector3.forward, Vector3.right, Vector3.up), 3);
            Angles.RangeAndAzimuth ra = Angles.GetRangeAndAzimuth(new Vector3(10, 0, 0), Vector3.forward, Vector3.zero);
            Assert.Equal(10f, ra.Range, 4);
            Assert.Equal(-90f, ra.Azimuth, 3);

            // Turning by a quarter (radians) about y, x and z, the way the engine turns.
            Near(Vector3.right, Angles.RotateY(Vector3.forward, Mathf.PI / 2));
            Near(Vector3.down, Angles.RotateX(Vector3.forward, Mathf.PI / 2));
            Near(Vector3.up, Angles.RotateZ(Vector3.right, Mathf.PI / 2));
            Near(new Vector3(1, 0, 2), Angles.RotatePointAroundPivot(new Vector3(2, 0, 1), new Vector3(1, 0, 1), new Vector3(0, -90, 0)));
            Assert.Equal(360f, Angles.RpmToDegreesPerSecond(60f));

            Angles.SanitiseRollPitchYaw(Quaternion.Euler(-30, 200, 10), out float roll, out float pitch, out float yaw);
            Assert.Equal(10f, roll, 3);
            Assert.Equal(-30f, pitch, 3);
            Assert.Equal(-160f, yaw, 3);
            Near(new Vector3(0, -20, 30), Angles.GetRollPitchYaw(Quaternion.Euler(-20, 30, 0) * Vector3.forward, Quaternion.identity), 1e-3f);
            Near(Quaternion.Euler(0, 50, 0), Angles.RemoveRollAndPitch(Quaternion.Euler(20, 50, 30)));
        }

        [Fact]
        public void RotationsAreMeasuredAndExtrapolated()
        {
            // 10° left in one second, carried on to three seconds, is 30° left.
            Near(Quaternion.Euler(0, -30, 0), Angles.QuaternionExtrapolation(Quaternion.identity, Quaternion.Euler(0, -10, 0), 0, 1, 3));

            // 1° of yaw in a fixed step of 0.02 s is 0.8727 rad/s; turning back is the same rate the other way.
            Timer.FixedDeltaTimeCache = 0.02f;
            Quaternion last = Quaternion.identity;
            Assert.Equal(0.87266f, Angles.MeasureAngularVelocity(Quaternion.Euler(0, 1, 0), ref last).y, 3);
            Assert.Equal(-0.87266f, Angles.MeasureAngularVelocity(Quaternion.identity, ref last).y, 3);
            Assert.Equal(Quaternion.identity, last);
        }

        [Fact]
        public void FramesTransformPointsRotationsAndMatrices()
        {
            // A parent at (1, 2, 3) turned 90° right puts its local forward at global +x.
            var parent = new Vector3(1, 2, 3);
            Near(new Vector3(2, 2, 3), Vector3.forward.LocalToGlobal(parent, Yaw90));
            Near(Vector3.forward, Transforms.GlobalToLocal(new Vector3(2, 2, 3), parent, Yaw90));
            Near(Vector3.right, Transforms.LocalDirectionToGlobalDirection(Vector3.forward, Yaw90));
            Near(Vector3.forward, Transforms.GlobalDirectionToLocalDirection(Vector3.right, Yaw90));
            Near(Vector3.back, Transforms.RotateVectorByALocalRotation(Vector3.right, Yaw90));

            // Far from the origin the parent position keeps double precision.
            var far = new Vector3d(1e7, 0, 1e7);
            Vector3d global = Transforms.LocalToGlobal(new Vector3(0, 0, 0.5f), far, Yaw90);
            Assert.Equal(1e7 + 0.5, global.x, 6);
            Near(new Vector3(0, 0, 0.5f), Transforms.GlobalToLocal(global, far, Yaw90));
            Near(new Vector3(0.5f, 0, 0), Transforms.GlobalToLocal(global, far, Quaternion.identity));
            Assert.Equal(1e7 + 0.5, Transforms.LocalToGlobal(new Vector3d(0, 0, 0.5), far, Yaw90).x, 6);

            Quaternion rotation = Quaternion.Euler(0, 30, 0).LocalRotationToGlobalRotation(Quaternion.Euler(0, 60, 0));
            Near(Yaw90, rotation);
            Near(Quaternion.Euler(0, 30, 0), Transforms.GlobalRotationToLocalRotation(rotation, Quaternion.Euler(0, 60, 0)));

            // A child 1 forward of a parent scaled by 2 sits 2 along global +x; and back again.
            Matrix4x4 parentMatrix = Matrix4x4.TRS(parent, Yaw90, new Vector3(2, 2, 2));
            Matrix4x4 child = Matrix4x4.TRS(Vector3.forward, Quaternion.identity, Vector3.one);
            Matrix4x4 childGlobal = Transforms.LocalMatrixToGlobalMatrix(parentMatrix, child);
            Near(new Vector3(3, 2, 3), childGlobal.MultiplyPoint(Vector3.zero));
            Near(Vector3.forward, Transforms.GlobalMatrixToLocalMatrix(parentMatrix, childGlobal).MultiplyPoint(Vector3.zero));
        }

        [Fact]
        public void VectorsAreLimitedMeasuredAndDescribed()
        {
            Assert.Equal(5f, new Vector3(3, 7, 4).magnitudeNoY());
            Assert.Equal(25.0, new Vector3d(3, 7, 4).sqrMagnitudeNoY());
            Near(new Vector3(1.5f, 0, 2), Vectors.LimitMagnitude(new Vector3(3, 0, 4), 2.5f));
            Near(new Vector3(0.6f, 0, 0.8f), Vectors.LimitMagnitudeToOne(new Vector3(3, 0, 4)));
            Near(new Vector3(3, 0, 4), Vectors.LimitMagnitude(new Vector3(3, 0, 4), 6f));
            // Limited to 5 from the origin, but the height is kept: x = 10·5/√149.
            Near(new Vector3(4.0961f, 7, 0), Vectors.UpperLimitOnDistance(new Vector3(10, 7, 0), Vector3.zero, 5));
            Assert.Equal(10, Vectors.ManhattanDistance(new Vector3i(1, 2, 3), new Vector3i(-2, 4, 8)));
            Assert.Equal("3 elements forwards 2 elements downwards 1 elements right ", Vectors.DescribeVector(new Vector3i(1, -2, 3)));
            Assert.Equal(6f, Vectors.IncidentVelocityCalculation(new Vector3(0, 0, 10), new Vector3(0, 0, 4)), 4);
            Near(new Vector3(0, 1, 2), Vectors.RemoveNans(new Vector3(float.NaN, 1, 2)));
            Assert.True(new Vector3(0, float.NaN, 0).HasNan());
            Assert.True(Vectors.InBounds(Vector3.one, Vector3.zero, Vector3.one));
            Assert.False(Vectors.InBounds(new Vector3(1, 1.01f, 1), Vector3.zero, Vector3.one));

            Vector3 dir = Vectors.GetDirectionAndDirectionWithoutVertical(Vector3.zero, new Vector3(3, 12, 4), out Vector3 flat, out float distance, out float flatDistance);
            Near(new Vector3(3, 12, 4) / 13, dir);
            Near(new Vector3(0.6f, 0, 0.8f), flat);
            Assert.Equal(13f, distance, 4);
            Assert.Equal(5f, flatDistance, 4);
        }

        [Fact]
        public void TorqueImpulseTurnsABodyFromOnePointToTheOtherInTheTimeGiven()
        {
            var body = new GameObject("body").AddComponent<Rigidbody>();
            body.useGravity = false;
            body.angularDrag = 0;
            body.inertiaTensor = new Vector3(2, 2, 2);

            // Right to forward is a quarter turn left about y; done in 0.5 s that is π rad/s.
            Vectors.RotateUsingTorque(body, Vector3.right, Vector3.forward, 0.5f);
            FrameDriver.Frame(0.02f);
            Near(new Vector3(0, -Mathf.PI, 0), body.angularVelocity, 1e-3f);
        }

        [Fact]
        public void SphereNavigationMovesNorthAndWestInTheLocalFrame()
        {
            var sphere = new SphereMaths(100);
            // At azimuth 0, elevation 0 (the point (0, 0, 100)) lower elevation lies up the y axis.
            Near(Vector3.up, sphere.ForwardCalc(0, 0), 0.01f);

            // Moving 100·tan 10° forward raises the point 10° (elevation -10, or 350).
            float az = 0, el = 0;
            sphere.PositionChangeToAzElChange(new Vector3(0, 0, 17.6327f), ref az, ref el);
            Assert.Equal(0f, az, 3);
            Assert.Equal(350f, el, 1);

            // With the outward normal as up and forward to the north, local right is -x: azimuth -10 (350).
            az = 0;
            el = 0;
            sphere.PositionChangeToAzElChange(new Vector3(17.6327f, 0, 0), ref az, ref el);
            Assert.Equal(350f, az, 1);
            Assert.Equal(0f, Mathf.DeltaAngle(0, el), 2);

            // Heading north faces local forward; heading east (+x) faces local -x.
            Near(Vector3.forward, sphere.RotationOfTravelInScene(0, 0, 0, -10) * Vector3.forward, 1e-3f);
            Near(Vector3.left, sphere.RotationOfTravelInScene(0, 0, 10, 0) * Vector3.forward, 1e-3f);
        }

        [Fact]
        public void MovesStepTowardsTheTargetWithoutOvershooting()
        {
            // 5 m/s for a frame of 0.02 s is 0.1 m; a target 0.05 m away is reached, not passed.
            Timer.DeltaTimeCache = 0.02f;
            Near(new Vector3(0.1f, 0, 0), MoveAToB.MoveAToBAtSpeed(Vector3.zero, new Vector3(10, 0, 0), 5));
            Near(new Vector3(0.05f, 0, 0), MoveAToB.MoveAToBAtSpeed(Vector3.zero, new Vector3(0.05f, 0, 0), 5));
            Assert.Equal(Vector3.zero, MoveAToB.MoveAToBAtSpeed(Vector3.one, Vector3.one, 5));
            Assert.Equal(0.1, MoveAToB.MoveAToBAtSpeed(new Vector3d(0, 0, 0), new Vector3d(0, 0, 10), 5).z, 5);
            Near(new Vector3(0, 0, 0.05f), MoveAToB.MoveAToBAtSpeedNoY(Vector3.zero, new Vector3(0, 100, 0.05f), 5));
            Assert.Equal(Vector3.zero, MoveAToB.MoveAToBAtSpeedNoY(Vector3.zero, new Vector3(0, 100, 0), 5));
            Assert.Equal(-0.1f, MoveAToB.MoveAToBAtSpeedLinear(0, -10, 5), 5);
            Assert.Equal(0.05f, MoveAToB.MoveAToBAtSpeedLinear(0, 0.05f, 5), 5);

            // A 10 m line from the origin along +x: a point 5 along it is pulled onto it; one 15 along is left.
            var pos = new Vector3(5, 2, 3);
            Assert.False(MoveAToB.MoveDownALine(Vector3.zero, Yaw90, ref pos, 10));
            Near(new Vector3(5, 0, 0), pos);
            pos = new Vector3(15, 2, 3);
            Assert.True(MoveAToB.MoveDownALine(Vector3.zero, Yaw90, ref pos, 10));
            Near(new Vector3(15, 2, 3), pos);
            Near(new Vector3(9, 0, 0), MoveAToB.NextPointOnLine(Vector3.zero, Yaw90, new Vector3(5, 2, 3), 4));
        }

        [Fact]
        public void AWaypointIsReachedWhenCloseOrPassed()
        {
            var last = Vector3.zero;
            var next = new Vector3(100, 0, 0);
            // 11.2 m away on the ground (height ignored) is within 15 m.
            Assert.True(WaypointCompletion.AssessWaypointReached(new Vector3(90, 50, 5), last, next));
            Assert.False(WaypointCompletion.AssessWaypointReached(new Vector3(50, 0, 0), last, next));
            // 120 m along the line is past the node even 40 m to the side, unless that test is off.
            Assert.True(WaypointCompletion.AssessWaypointReached(new Vector3(120, 0, 40), last, next));
            Assert.False(WaypointCompletion.AssessWaypointReached(new Vector3(120, 0, 40), last, next, 15f, false));
            // 150 m behind the last node is not past the next one.
            Assert.False(WaypointCompletion.AssessWaypointReached(new Vector3(-150, 0, 0), last, next));
            Assert.True(WaypointCompletion.AssessWaypointReached(new Vector3d(95, 0, 0), new Vector3d(0, 0, 0), new Vector3d(100, 0, 0), 6f));
        }
    }
}
