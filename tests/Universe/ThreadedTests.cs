/*
 * Checks that a ThreadedPosition subclass reads and writes its game-space pose through the global
 * position it is given, and follows moves of that position's frame until it is destroyed. It also
 * checks that ConstructableVelocities turns successive samples into velocities as the fake game
 * timer advances. The base class gives each test a fresh universe, and this constructor adds a
 * flat world. Timer.TimeCache is set by hand before each sample, so elapsed time is exactly the
 * difference between the values written.
 */
using System;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Universe
{
    public class ThreadedTests : UniverseWorld
    {
        /// <summary>
        /// A game object as the game builds one on ThreadedPosition.
        /// </summary>
        private class Thing : ThreadedPosition, IThreadedGameObject
        {
            /// <summary>
            /// Rises by one per OnFrameShift call; the first test uses it to see that a frame move
            /// reaches a live object once and a destroyed one not at all.
            /// </summary>
            public int FrameShifts;

            public override void OnFrameShift()
            {
                FrameShifts++;
            }

            /// <summary>
            /// The inverse rotation takes a global direction into the object's own axes; with an
            /// identity rotation the direction comes back unchanged.
            /// </summary>
            public Vector3 SafeGlobalDirectionToLocalDirection(Vector3 globalDirection) => Quaternion.Inverse(SafeRotation) * globalDirection;

            public Vector3 SafeLocalToGlobal(Vector3 localPosition) => SafePosition + SafeRotation * localPosition;
        }

        /// <summary>
        /// A game object with no global position: only its game-space pose.
        /// </summary>
        private class Unplaced : IThreadedGameObject
        {
            /// <summary>
            /// A null global position is what makes the third test's velocities come from
            /// SafePosition in game space.
            /// </summary>
            public IGlobalPosition GlobalPosition => null;
            public bool Exists => true;
            public Vector3 SafePosition { get; set; }
            public Quaternion SafeRotation { get; set; } = Quaternion.identity;
            public Vector3 SafeGlobalDirectionToLocalDirection(Vector3 globalDirection) => Quaternion.Inverse(SafeRotation) * globalDirection;
            public Vector3 SafeLocalToGlobal(Vector3 localPosition) => SafePosition + SafeRotation * localPosition;
        }

        public ThreadedTests()
        {
            AddFlatWorld();
        }

        [Fact]
        public void AThreadedPositionReadsAndWritesThroughItsFrameUntilDestroyed()
        {
            var frame = new UniversalFrame(At(0, 0, 0));
            var thing = new Thing();
            var global = new PermanentGlobalPosition(frame, new Vector3(1, 0, 0), Quaternion.identity);
            thing.SetFrame(global);

            // Only the difference is applied: from (1,0,0) to (4,0,0) adds (3,0,0).
            thing.Position = new Vector3(2, 0, 0);
            thing.RequestPositionShift(new Vector3(4, 0, 0), new Vector3(1, 0, 0));
            Assert.Equal(new Vector3(5, 0, 0), thing.SafePosition);
            thing.AnyThreadRotationSet(Quaternion.Euler(0, 45, 0));
            Assert.Equal(Quaternion.Euler(0, 45, 0), global.Rotation);

            // The global position keeps universal x 5 while the frame origin moves to x 2, so the
            // game-space position becomes 5 - 2 = 3 and OnFrameShift runs once.
            frame.MoveFrame(At(2, 0, 0));
            Assert.Equal(new Vector3(3, 0, 0), thing.Position);
            Assert.Equal(1, thing.FrameShifts);

            // After OnDestroy the thing is detached: a later frame move leaves FrameShifts at 1,
            // and reading Position throws.
            thing.OnDestroy();
            Assert.False(thing.Exists);
            Assert.False(thing.Active);
            Assert.Null(thing.GlobalPosition);
            frame.MoveFrame(At(0, 0, 0));
            Assert.Equal(1, thing.FrameShifts);
            Assert.Throws<NullReferenceException>(() => thing.Position);
        }

        [Fact]
        public void VelocitiesComeFromUniversalPositionsAsGameTimeAdvances()
        {
            var frame = new UniversalFrame(At(0, 0, 0));
            var thing = new Thing();
            // Euler(0, 90, 0) turns forward (+z) onto +x, so the +x motion below is entirely
            // forward motion.
            thing.SetFrame(new PermanentGlobalPosition(frame, new Vector3(10, 0, 0), Quaternion.Euler(0, 90, 0)));
            var velocities = new ConstructableVelocities();

            // The first sample is only a baseline.
            Timer.TimeCache = 1;
            velocities.Update(thing, Vector3.zero, new Vector3(0, 1, 0));
            Assert.Equal(Vector3.zero, velocities.VelocityVector);

            // 2 along +x in 0.5 s; the thing faces +x, so that is all forward.
            thing.Position = new Vector3(12, 0, 0);
            Timer.TimeCache = 1.5f;
            velocities.Update(thing, Vector3.zero, new Vector3(0, 1, 0));
            // 2 units in 0.5 s gives (4, 0, 0); taking out the 90-degree heading turns that into
            // local (0, 0, 4), and its dot with (0.6, 0.8, 0) is 4 x 0.6 = 2.4.
            Near(new Vector3(4, 0, 0), velocities.VelocityVector);
            Assert.Equal(4, velocities.VelocityMagnitude, 4);
            Near(new Vector3(1, 0, 0), velocities.VelocityVectorNormalised);
            Near(new Vector3(0, 0, 4), velocities.LocalVelocityVector);
            Near(new Vector3(0, 0, 4), velocities.GroundVelocityVector);
            Assert.Equal(4, velocities.ForwardVelocity, 4);
            Near(new Vector3(0, 1, 0), velocities.LocalAngularVelocityVector);
            Assert.Equal(2.4f, velocities.VelocityInParticularDirection(new Vector3(0.6f, 0.8f, 0)), 4);

            // No time has passed: nothing is measured.
            thing.Position = new Vector3(50, 0, 0);
            // TimeCache still reads 1.5, so this call measures nothing, and the jump to x 50
            // leaves the last velocity in place.
            velocities.Update(thing, Vector3.zero, Vector3.zero);
            Near(new Vector3(4, 0, 0), velocities.VelocityVector);

            // The frame moving under the thing is not a velocity.
            thing.Position = new Vector3(12, 0, 0);
            Timer.TimeCache = 2;
            velocities.Update(thing, Vector3.zero, Vector3.zero);
            frame.MoveFrame(At(100, 0, 0));
            Timer.TimeCache = 2.5f;
            // The frame moved 100 along x between samples; that changes the game-space position
            // but not the universal one the velocity is taken from, so the result is zero.
            velocities.Update(thing, Vector3.zero, Vector3.zero);
            Near(Vector3.zero, velocities.VelocityVector);

            // After a shift the next sample is a fresh baseline.
            velocities.Shifted();
            thing.Position += new Vector3(0, 0, 30);
            Timer.TimeCache = 3;
            // Shifted made this call a new baseline, so the 30 units along z added before it are
            // not measured.
            velocities.Update(thing, Vector3.zero, Vector3.zero);
            Near(Vector3.zero, velocities.VelocityVector);
        }

        [Fact]
        public void WithoutAGlobalPositionVelocitiesComeFromGameSpaceAndRigidbodiesKeepTheirPitch()
        {
            var unplaced = new Unplaced { SafePosition = new Vector3(1, 1, 1) };
            var velocities = new ConstructableVelocities();
            Timer.TimeCache = 1;
            velocities.Update(unplaced, new Vector3(0, 0, 2), Vector3.zero);
            unplaced.SafePosition = new Vector3(1, 4, 1);
            Timer.TimeCache = 1.25f;
            // 3 units up in 0.25 s gives (0, 12, 0).
            velocities.Update(unplaced, new Vector3(0, 0, 2), Vector3.zero);
            Near(new Vector3(0, 12, 0), velocities.VelocityVector);

            // Ground velocity takes out the heading only; the local velocity takes out the pitch too.
            unplaced.SafeRotation = Quaternion.Euler(30, 90, 0);
            // With heading 90 the inverse yaw maps (x, y, z) to (-z, y, x), so (3, 0, 4) becomes
            // ground (-4, 0, 3). Undoing the 30-degree pitch as well turns z 3 into y 3 sin 30 =
            // 1.5 and z 3 cos 30, which is also the forward velocity.
            velocities.UpdateFromRigidbody(unplaced, new Vector3(3, 0, 4), Vector3.zero);
            Near(new Vector3(-4, 0, 3), velocities.GroundVelocityVector);
            Near(new Vector3(-4, 1.5f, 3 * Mathf.Cos(Mathf.PI / 6)), velocities.LocalVelocityVector);
            Assert.Equal(3 * Mathf.Cos(Mathf.PI / 6), velocities.ForwardVelocity, 4);
        }
    }
}
