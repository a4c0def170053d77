/*
 * Tests of the global-position kinds tied to a UniversalFrame. A PermanentGlobalPosition keeps its
 * universal place and is shifted when its frame moves. A FleetingGlobalPosition catches up lazily
 * on its next read. Transform-backed, linkable, relative and main-frame kinds move Unity
 * transforms instead. Each expected position is the universal point minus the frame origin, and
 * the shift callbacks fire once per applied shift.
 */
using System;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Universe
{
    public class PosesTests : UniverseWorld
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each one starts with the flat world
        /// added.
        /// </summary>
        public PosesTests()
        {
            AddFlatWorld();
        }

        [Fact]
        public void APermanentPositionStaysPutInTheUniverseAsItsFrameMoves()
        {
            var frame = new UniversalFrame(At(0, 0, 0));
            var position = new PermanentGlobalPosition(frame, new Vector3d(50, 10, 20), Quaternion.Euler(0, 90, 0));
            int shifts = 0;
            position.RegisterForOnShiftedEvent(() => shifts++);
            Assert.Equal(new Vector3(50, 10, 20), position.Position);

            frame.MoveFrame(At(30, 0, -10));

            // Moving the origin from (0,0,0) to (30,0,-10) turns the local (50,10,20) into (50-30,
            // 10, 20+10) = (20,10,30).
            Assert.Equal(new Vector3(20, 10, 30), position.Position);
            Near(new Vector3d(50, 10, 20), position.GetCoord().UniversalPosition);
            Assert.Equal(1, shifts);
            // One forward of the yawed pose is one along +x in the universe.
            Near(new Vector3d(51, 10, 20), position.GetCoordOfLocalPoint(Vector3.forward, Quaternion.identity).UniversalPosition, 1e-5);

            // The universal (30,0,0) less the frame origin (30,0,-10) gives the local (0,0,10).
            position.PositionUsingUniversalPosition(new Vector3d(30, 0, 0));
            Assert.Equal(new Vector3(0, 0, 10), position.Position);

            // Cleaned up, it no longer follows the frame.
            position.CleanUp();
            // After CleanUp the frame move leaves the position and the shift count unchanged, and
            // a permanent position cannot change frame.
            frame.MoveFrame(At(0, 0, 0));
            Assert.Equal(new Vector3(0, 0, 10), position.Position);
            Assert.Equal(1, shifts);
            Assert.Throws<NotImplementedException>(() => position.ChangeFrame(new UniversalFrame(At(0, 0, 0))));
        }

        [Fact]
        public void AFleetingPositionCatchesUpWithAllFrameMovesOnTheNextRead()
        {
            var frame = new UniversalFrame(At(0, 0, 0));
            var position = new FleetingGlobalPosition(frame, new Vector3(1, 2, 3));
            int shifts = 0;
            position.RegisterForOnShiftedEvent(() => shifts++);

            frame.MoveFrame(At(10, 0, 0));
            frame.MoveFrame(At(10, 5, 0));
            // A fleeting position does nothing while the frame moves; its callbacks wait for a
            // read.
            Assert.Equal(0, shifts);

            // Both moves are applied together: (1,2,3) - (10,5,0) = (-9,-3,3). The repeated read
            // returns the same value and the count stays at 1, so the catch-up happens once.
            Assert.Equal(new Vector3(-9, -3, 3), position.Position);
            Assert.Equal(new Vector3(-9, -3, 3), position.Position);
            Assert.Equal(1, shifts);
            // Never set, the rotation is the identity.
            Assert.Equal(Quaternion.identity, position.Rotation);
        }

        [Fact]
        public void TransformPositionsMoveTheirTransformsWithTheFrame()
        {
            var frame = new UniversalFrame(At(0, 0, 0));
            var ship = new GameObject("ship");
            ship.transform.position = new Vector3(5, 0, 5);
            var fromTransform = new GlobalPositionFromTransform(frame, ship.transform);

            frame.MoveFrame(At(100, 0, 0));
            // The transform itself is moved: (5,0,5) - (100,0,0) = (-95,0,5).
            Assert.Equal(new Vector3(-95, 0, 5), ship.transform.position);

            // Into another frame, keeping the universal place.
            var other = new UniversalFrame(At(0, 0, 1000));
            fromTransform.ChangeFrame(other);
            // The ship is universally at (5,0,5); seen from the origin (0,0,1000) that is
            // (5,0,-995). After this, moves of the old frame no longer touch it.
            Assert.Equal(new Vector3(5, 0, -995), ship.transform.position);
            Assert.Same(other, fromTransform.GetFrame());
            frame.MoveFrame(At(0, 0, 0));
            Assert.Equal(new Vector3(5, 0, -995), ship.transform.position);

            // Once the transform is destroyed the frame can still move.
            int shifts = 0;
            fromTransform.RegisterForOnShiftedEvent(() => shifts++);
            // With the transform destroyed, a frame move raises no shift and Position reads as
            // zero.
            UnityEngine.Object.DestroyImmediate(ship);
            other.MoveFrame(At(0, 0, 0));
            Assert.Equal(0, shifts);
            Assert.Equal(Vector3.zero, fromTransform.Position);
        }

        [Fact]
        public void ALinkablePositionKeepsWritesAndShiftsUntilLinkedThenFollowsTheFrame()
        {
            var frame = new UniversalFrame(At(0, 0, 0));
            var linkable = new GlobalPositionLinkableToTransform(frame);
            linkable.Position = new Vector3(1, 1, 1);
            frame.MoveFrame(At(10, 0, 0));
            // Before linking, the written (1,1,1) is held and still shifted: (1,1,1) - (10,0,0).
            Assert.Equal(new Vector3(-9, 1, 1), linkable.Position);

            var t = new GameObject("late").transform;
            t.position = new Vector3(7, 7, 7);
            linkable.LinkToTransform(t);
            // Linking overwrites the transform's own (7,7,7) with the held position.
            Assert.Equal(new Vector3(-9, 1, 1), t.position);

            frame.MoveFrame(At(10, 0, 4));
            // Once linked, the frame move of (0,0,4) moves the transform: z goes from 1 to -3.
            Assert.Equal(new Vector3(-9, 1, -3), t.position);

            // Built with no frame and no transform, it takes the default pose on its first frame.
            var unframed = new GlobalPositionLinkableToTransform(null);
            AdvLogger.TestingModule.ThisErrorIsExpected("default position", 1);
            // The first frame of an unframed linkable logs one error mentioning the default
            // position, and the position becomes (0,30,0).
            unframed.ChangeFrame(frame);
            AdvLogger.TearDown();
            Assert.Equal(new Vector3(0, 30, 0), unframed.Position);
        }

        [Fact]
        public void ARelativePositionShiftsTheTransformItsSelectorPicks()
        {
            var frame = new UniversalFrame(At(0, 0, 0));
            var parent = new GameObject("parent").transform;
            var child = new GameObject("child").transform;
            child.SetParent(parent, false);
            child.localPosition = new Vector3(1, 0, 0);
            // The selector returns the first child, so the shift lands on the child (world (1,0,0)
            // becomes (-9,0,0)). The parent stays at the origin, and Position reports the child.
            var relative = new GlobalPositionRelativeToTransform(frame, parent, (tr, getSet) => tr.GetChild(0));

            frame.MoveFrame(At(10, 0, 0));

            Assert.Equal(new Vector3(-9, 0, 0), child.position);
            Assert.Equal(Vector3.zero, parent.position);
            Assert.Equal(new Vector3(-9, 0, 0), relative.Position);
        }

        /// <summary>
        /// Counts OnShift calls so the test can check that exactly one shift reached the component.
        /// </summary>
        private class CountingMainFrameObject : MainFrameGameObject
        {
            public int Shifts;

            public override void OnShift()
            {
                Shifts++;
            }
        }

        [Fact]
        public void AMainFrameGameObjectFollowsTheMainFrame()
        {
            // Adding the component ties it to PlanetList.MainFrame. Moving that frame by (1,0,0)
            // takes (1,2,3) to (0,2,3).
            var thing = new GameObject("thing").AddComponent<CountingMainFrameObject>();
            thing.transform.position = new Vector3(1, 2, 3);
            Assert.Same(PlanetList.MainFrame, thing.GlobalPosition.GetFrame());

            PlanetList.MainFrame.MoveFrame(At(1, 0, 0));

            Assert.Equal(new Vector3(0, 2, 3), thing.transform.position);
            Assert.Equal(1, thing.Shifts);
        }
    }
}
