/*
 * Tests of the return providers, which wrap a source such as a transform, lambda, block, citizen,
 * threaded object or fixed coordinate and yield a position, rotation, velocity, team, float or
 * universal transform. A provider whose source is gone, deleted or cleaned up reports itself
 * invalid and falls back to a zero or identity value without calling its source. Block, Citizen
 * and Thing are small fakes whose fields steer those validity checks. The velocity tests set the
 * static Timer.TimeCache by hand to step game time, and move or replace PlanetList.MainFrame to
 * check conversion between universal and main-frame positions.
 */
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Floats;
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.Core.Returns.PositionAndRotation;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Returns.Rotation;
using SeltaVel.Core.Returns.Teams;
using SeltaVel.Core.Returns.UniversePositions;
using SeltaVel.Core.Returns.UnviersalTransforms;
using SeltaVel.Core.Returns.Velocities;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Universe
{
    public class ReturnsTests : UniverseWorld
    {
        /// <summary>
        /// Every property is settable, so a test can flip IsAlive, IsNotDeleted and ConstructExists
        /// to walk a block through each validity requirement. Its team is always 7.
        /// </summary>
        private class Block : IBlockForReturns
        {
            public bool IsAlive { get; set; } = true;
            public bool IsNotDeleted { get; set; } = true;
            public Quaternion GameWorldRotation { get; set; } = Quaternion.identity;
            public Vector3 GameWorldPosition { get; set; }
            public Vector3 MainConstructForward { get; set; } = Vector3.forward;
            public bool ConstructExists { get; set; } = true;
            public ObjectId GetTeam() => new ObjectId(7);
        }

        /// <summary>
        /// A citizen fixed at (1,2,3) on team 3 that never reports deletion.
        /// </summary>
        private class Citizen : ICitizenForReturns
        {
            public bool NotDeleted => true;
            public Vector3 GlobalPosition => new Vector3(1, 2, 3);
            public ObjectId GetTeam() => new ObjectId(3);
        }

        /// <summary>
        /// A threaded object whose local-to-global map is only an offset from SafePosition. Calling
        /// OnDestroy on it lets the tests check that providers notice it is gone.
        /// </summary>
        private class Thing : ThreadedPosition, IThreadedGameObject
        {
            public Vector3 SafeGlobalDirectionToLocalDirection(Vector3 globalDirection) => globalDirection;
            public Vector3 SafeLocalToGlobal(Vector3 localPosition) => SafePosition + localPosition;
        }

        public ReturnsTests()
        {
            AddFlatWorld();
        }

        [Fact]
        public void OrderTargetsFollowWhatTheyTrackAndHeadStraightForFarOnes()
        {
            var frame = new UniversalFrame(At(10, 0, 0));
            var tracked = new PermanentGlobalPosition(frame, new Vector3(5, 0, 0), Quaternion.identity);
            IUniversalTransformReturn follow = new UniversalTransformReturnGlobalPosition(tracked);
            // Frame origin (10,0,0) plus local (5,0,0) gives (15,0,0). The next write to 6 shows
            // that the return reads the tracked position live.
            Assert.Equal(At(15, 0, 0), follow.UniversalTransform);
            tracked.Position = new Vector3(6, 0, 0);
            Assert.Equal(At(16, 0, 0), follow.UniversalTransform);
            Assert.Equal(ForceOrderType.Follow, follow.OrderType);
            Assert.True(follow.IsRelativeTo(tracked));

            var thing = new Thing();
            thing.SetFrame(new PermanentGlobalPosition(frame, new Vector3(0, 0, 1), Quaternion.identity));
            IUniversalTransformReturn followThing = new UniversalTransformReturnThreadedGameObject(thing);
            Assert.True(followThing.Valid);
            // Local (0,0,1) in the frame at x=10 gives the universal (10,0,1).
            Assert.Equal(At(10, 0, 1), followThing.UniversalTransform);
            thing.OnDestroy();
            Assert.False(followThing.Valid);

            // A fixed target, seen from the frame; near, it is its own point.
            IUniversalTransformReturn target = new UniversalTransformReturnConstant(At(3000, 600, 4000));
            // Universal (3000,600,4000) less the frame origin (10,0,0) gives (2990,600,4000).
            Assert.Equal(new Vector3(2990, 600, 4000), target.GetGamespacePointOfOrderInThisFrame(frame));
            // Here our position is 10 from the target, so the exact frame point comes back. In the
            // far case below, the direction (3000,0,4000) has length 5000; scaled to 500 it is
            // (300,0,400), which is added to the given point (1,2,3).
            Assert.Equal(new Vector3(2990, 600, 4000), target.GetGamespacePointOfOrderInThisFrame_UseGrossRotationIfFarAway(frame, At(3000, 600, 3990), Vector3.zero, 20));
            // Far, and high up, it is 500 ahead of where we are, straight towards the target.
            Near(new Vector3(301, 2, 403), target.GetGamespacePointOfOrderInThisFrame_UseGrossRotationIfFarAway(frame, At(0, 600, 0), new Vector3(1, 2, 3), 20), 1e-3f);

            // A rotation held in a frame that the planet turns is the same rotation seen from that frame.
            PlanetList.AddPlanet(new TestPlanet("Round", new Vector3d(5000, 0, 0), 1000, false));
            var turned = new UniversalFrame(At(5000, 0, 1100));
            IUniversalTransformReturn held = new UniversalTransformReturnGlobalPosition(new PermanentGlobalPosition(turned, Vector3.zero, Quaternion.identity));
            // The identity rotation stored in the turned frame comes back as identity when read in
            // that same frame.
            Assert.True(Quaternion.Angle(Quaternion.identity, held.GetRotationInFrame(turned)) < 0.01f);
        }

        [Fact]
        public void ProvidersFallBackWhenTheirSourceIsGoneWithoutAskingIt()
        {
            var t = new GameObject("source").transform;
            t.position = new Vector3(4, 5, 6);
            IPositionReturn fromTransform = new PositionReturnTransform(t);
            Assert.Equal(new Vector3(4, 5, 6), fromTransform.Position);
            UnityEngine.Object.DestroyImmediate(t.gameObject);
            // After the GameObject is destroyed the provider is invalid and returns Vector3.zero.
            Assert.False(fromTransform.Valid);
            Assert.Equal(Vector3.zero, fromTransform.Position);

            bool asked = false;
            // Each provider's validity check returns false. Each one returns its default, and the
            // flag proves no getter was called. FloatReturnLambda takes its validity check as the
            // first argument.
            Assert.Equal(Vector3.zero, new PositionReturnPosition(() => { asked = true; return Vector3.one; }, () => false).Position);
            Assert.Equal(Quaternion.identity, new RotationReturnLambda(() => { asked = true; return Quaternion.Euler(0, 9, 0); }, () => false).Rotation);
            Assert.Equal(Vector3.zero, new VelocityReturnVelocity(() => { asked = true; return Vector3.one; }, () => false).Velocity);
            Assert.Equal(0, new FloatReturnLambda(() => false, () => { asked = true; return 1; }).Float);
            Assert.False(asked);

            var lambda = new PositionReturnLambda(() => Vector3.one);
            Assert.Equal(Vector3.one, lambda.Position);
            // CleanUp alone makes a lambda provider invalid.
            lambda.CleanUp();
            Assert.False(lambda.Valid);

            var thing = new Thing();
            thing.SetFrame(new PermanentGlobalPosition(PlanetList.MainFrame, new Vector3(8, 0, 0), Quaternion.identity));
            var fromThing = new PositionReturnThreadedGameObject(thing);
            Assert.Equal(new Vector3(8, 0, 0), fromThing.Position);
            thing.OnDestroy();
            // Once the threaded object is destroyed the provider falls back to zero.
            Assert.Equal(Vector3.zero, fromThing.Position);

            ITeamReturn team = new TeamReturnCitizen(new Citizen());
            Assert.Equal(new ObjectId(3), team.Team);
            team.CleanUp();
            Assert.False(team.Valid);
        }

        [Fact]
        public void BlockProvidersAreValidAsTheirRequirementSays()
        {
            var block = new Block { GameWorldPosition = new Vector3(1, 0, 0), MainConstructForward = new Vector3(0, 0, 1) };
            // The expected values match the block position plus the offset times the factor. With
            // no offset given, the main construct forward is used: (1,0,0) + 2·(0,0,1) = (1,0,2).
            // The explicit case gives (1,0,0) + 2·(1,0,0) = (3,0,0).
            var alive = new PositionReturnBlock(block, PositionReturnBlockValidRequirement.Alive, 2f);
            var dead = new RotationReturnBlock(block, PositionReturnBlockValidRequirement.Dead);
            var any = new PositionAndRotationReturnBlock(block);
            Assert.True(alive.Valid);
            Assert.False(dead.Valid);
            // The forward offset comes first.
            Assert.Equal(new Vector3(1, 0, 2), alive.Position);
            Assert.Equal(new Vector3(3, 0, 0), new PositionReturnBlock(block, PositionReturnBlockValidRequirement.Any, new Vector3(1, 0, 0), () => 2f).Position);

            // Alive follows IsAlive. Dead is valid only for a block that is not alive and not
            // deleted. Any stays valid after death and fails once the block is deleted and the
            // construct is gone.
            block.IsAlive = false;
            Assert.False(alive.Valid);
            Assert.True(dead.Valid);
            Assert.True(any.Valid);
            block.IsNotDeleted = false;
            Assert.False(dead.Valid);

            block.ConstructExists = false;
            Assert.False(any.Valid);
            Assert.Equal(Vector3.zero, any.Position);
            Assert.Equal(Quaternion.identity, dead.Rotation);
            // The team is read from the block whatever the validity flags say.
            Assert.Equal(new ObjectId(7), new TeamReturnBlock(block).Team);
        }

        [Fact]
        public void UniversePositionsAreTurnedIntoTheMainFrameAsItMoves()
        {
            var coord = new PositionAndRotationReturnUniverseCoord(new UniverseRepresentation.Positioning.Frames.Points.UniversalTransform(new Vector3d(100, 0, 0), Quaternion.Euler(0, 90, 0)));
            Assert.Equal(new Vector3(100, 0, 0), coord.Position);
            PlanetList.MainFrame.MoveFrame(At(40, 0, 0));
            // The main frame moves to (40,0,0), so the universal (100,0,0) now reads as (60,0,0).
            Assert.Equal(new Vector3(60, 0, 0), coord.Position);
            // One forward of the pose is one along +x.
            Near(new Vector3(61, 0, 0), coord.localToWorldMatrix.MultiplyPoint3x4(Vector3.forward));

            var t = new GameObject("marker").transform;
            t.position = new Vector3(5, 0, 0);
            // A transform at (5,0,0) in the main frame at (40,0,0) is universally at (45,0,0).
            Assert.Equal(new Vector3d(45, 0, 0), new UniversePositionReturnTransformInMainFrame(t).Position);
            var mainframe = new PositionAndRotationReturnUniverseReturnMainframe(new UniversePositionReturnConstant(new Vector3d(40, 0, 9)));
            // The constant (40,0,9) seen from the main frame at (40,0,0) is (0,0,9).
            Assert.Equal(new Vector3(0, 0, 9), mainframe.Position);
        }

        [Fact]
        public void VelocitiesAreMeasuredByDifferencingAsGameTimeAdvances()
        {
            Vector3 p = new Vector3(1, 0, 0);
            // Game time comes from the static cache, so each step is set by hand. Construction
            // takes (1,0,0) at time 2 as the baseline.
            Timer.TimeCache = 2;
            var measurement = new FrameVelocityMeasurement(new PositionReturnLambda(() => p));

            p = new Vector3(4, 0, 0);
            Timer.TimeCache = 2.5f;
            // Moving from 1 to 4 over 0.5 seconds gives a speed of 6 along x.
            Assert.Equal(new Vector3(6, 0, 0), measurement.Measure());
            // Within the same time step nothing is measured.
            p = new Vector3(100, 0, 0);
            Assert.Equal(new Vector3(6, 0, 0), measurement.Measure());

            // A prime stands until time moves on; it does not move the baseline.
            measurement.Prime(Vector3.one);
            Assert.Equal(Vector3.one, measurement.Velocity);
            p = new Vector3(5, 0, 0);
            Timer.TimeCache = 3;
            // The baseline is still (4,0,0) at 2.5, not the later write or the prime:
            // (5-4)/(3-2.5) = 2.
            Assert.Equal(new Vector3(2, 0, 0), measurement.Measure());

            // A billion metres out, half a metre in a quarter second is still 2 m/s.
            PlanetList.MainFrame = new UniversalFrame(At(1e9, 0, 0));
            var t = new GameObject("far").transform;
            var universal = new VelocityMeasurement(new UniversePositionReturnTransformInMainFrame(t));
            t.position = new Vector3(0.5f, 0, 0);
            Timer.TimeCache = 3.25f;
            Assert.Equal(new Vector3(2, 0, 0), universal.Measure());
        }
    }
}
