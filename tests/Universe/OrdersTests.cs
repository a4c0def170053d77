/*
 * Tests the route of orders that steers a mover: adding and looping orders, moving to the next
 * order as each point is reached, and a JSON round trip. Also covers listing the legs ahead,
 * dropping points that are invalid or too far along the path, speed limits, and removal. Every
 * test runs on the flat world the constructor adds. Point builds a fixed target, so every distance
 * in these tests can be checked by hand.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.UnviersalTransforms;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Universe
{
    public class OrdersTests : UniverseWorld
    {
        /// <summary>
        /// Counts FinishedWith calls, so the tests can show that removing an order finishes its
        /// packet exactly once.
        /// </summary>
        private class CountingPacket : IAuxOrderPacket
        {
            public int Finished;

            public void FinishedWith()
            {
                Finished++;
            }
        }

        /// <summary>
        /// xUnit creates a new instance for each test, so this runs before every test.
        /// </summary>
        public OrdersTests()
        {
            AddFlatWorld();
        }

        private static IUniversalTransformReturn Point(double x, double y, double z) => new UniversalTransformReturnConstant(At(x, y, z));

        [Fact]
        public void ARouteIsFollowedAsItsPointsAreReachedAndKeepsItsLinksThroughJson()
        {
            var orders = new UniversalOrders<FsAuxPacket>(Point(0, 0, 0));
            var a = new UniversalOrder(Point(100, 0, 0), new FsAuxPacket());
            var b = new UniversalOrder(Point(100, 0, 100), new FsAuxPacket());
            var c = new UniversalOrder(Point(0, 0, 100), new FsAuxPacket());
            orders.Add(a);
            orders.Add(b);
            orders.Add(c);
            // Loop links the last order back to the first, turning the route into a patrol.
            orders.Loop();
            Assert.True(orders.MultipleOrders);
            Assert.Same(a, orders.Current);

            // With a reach radius of 10, a point 50 short does not count, but one 5 short does and
            // moves on to b.
            Assert.False(orders.CheckReached(At(50, 0, 0), 10));
            Assert.True(orders.CheckReached(At(95, 0, 0), 10));
            Assert.Same(b, orders.Current);
            // Last records a's own target, not the position that reached it.
            Assert.Equal(At(100, 0, 0), b.Last.UniversalTransform);
            // Round the patrol and back past the first point.
            Assert.True(orders.CheckReached(At(100, 0, 100), 10));
            Assert.True(orders.CheckReached(At(0, 0, 100), 10));
            Assert.True(orders.CheckReached(At(100, 0, 0), 10));
            Assert.Same(b, orders.Current);
            // a was reached twice on the way round, and b and c once each.
            Assert.Equal(new[] { 2, 1, 1 }, orders.Route.Select(o => o.TimesReachedMetric));

            string json = Helper.Write(orders);
            var loaded = Helper.ConvertJsonText<UniversalOrders<FsAuxPacket>>(json);

            // Ids, counts and targets survive the round trip, and each Next link points at an
            // instance in the loaded route, wrapping 2 to 0 because the route loops.
            Assert.Equal(orders.Route.Select(o => o.Id), loaded.Route.Select(o => o.Id));
            Assert.Equal(new[] { 2, 1, 1 }, loaded.Route.Select(o => o.TimesReachedMetric));
            for (int i = 0; i < 3; i++)
            {
                Assert.Same(loaded.Route[(i + 1) % 3], loaded.Route[i].Next);
                Assert.Equal(orders.Route[i].Point.UniversalTransform, loaded.Route[i].Point.UniversalTransform);
            }

            // The loaded route resumes at b with a's point as its origin, and reaching b advances
            // it to c.
            Assert.Same(loaded.Route[1], loaded.Current);
            Assert.Equal(At(100, 0, 0), loaded.Current.Last.UniversalTransform);
            Assert.True(loaded.CheckReached(At(100, 0, 100), 10));
            Assert.Same(loaded.Route[2], loaded.Current);
        }

        [Fact]
        public void LegsFollowTheLinksOnceRoundPassingOverInvalidPointsUpToThePathLengthLimit()
        {
            var orders = new UniversalOrders<FsAuxPacket>(Point(0, 0, 0));
            var a = new UniversalOrder(Point(100, 0, 0), null);
            // An invalid target stands for a point that can no longer be found; packets may be
            // null here.
            var gone = new UniversalOrder(new UniversalTransformReturnInvalid(), null);
            var c = new UniversalOrder(Point(100, 0, 100), null);
            orders.Add(a);
            orders.Add(gone);
            orders.Add(c);

            // From the start, the legs run start to a, then a to c with gone passed over: two
            // legs, indexed 0 and 1.
            List<Pack<UniversalTransform>> packs = orders.GetPacks(At(0, 0, 0));
            Assert.Equal(2, packs.Count);
            Assert.Equal((At(0, 0, 0), At(100, 0, 0), 0, true, false), (packs[0].Last, packs[0].Next, packs[0].Index, packs[0].IsFirst, packs[0].IsLast));
            Assert.Equal((At(100, 0, 0), At(100, 0, 100), 1, false, true), (packs[1].Last, packs[1].Next, packs[1].Index, packs[1].IsFirst, packs[1].IsLast));

            // A patrol is walked once round, and has no last leg.
            orders.Loop();
            // Looped, the walk stops after one pass, so there are still two legs and neither is
            // marked last.
            packs = orders.GetPacks(At(0, 0, 0));
            Assert.Equal(2, packs.Count);
            Assert.False(packs[1].IsLast);

            // 200 of path would reach c, beyond its limit of 150.
            c.MaxTotalPathLenght = 150;
            // The path to c is 100 to a plus 100 on to c, 200 in all, which exceeds 150, so only
            // the first leg is left.
            Assert.Single(orders.GetPacks(At(0, 0, 0)));

            // An invalid current point is passed over without being counted.
            Assert.True(orders.CheckReached(At(100, 0, 0), 1));
            Assert.Same(gone, orders.Current);
            // Any check passes over the invalid current order without needing its point reached; c
            // then takes a's point as its origin and gone's count stays 0.
            Assert.True(orders.CheckReached(At(0, 0, 0), 1));
            Assert.Same(c, orders.Current);
            Assert.Equal(0, gone.TimesReachedMetric);
            Assert.Equal(At(100, 0, 0), c.Last.UniversalTransform);
        }

        [Fact]
        public void TheCurrentOrderSetsTheSpeedLimitAndPointAndRemovingItFinishesItsPacket()
        {
            var orders = new UniversalOrders<CountingPacket>(Point(0, 0, 0));
            var packet = new CountingPacket();
            // A speed limit of 5 applies while this order is current; b sets none.
            var a = new Order<IUniversalTransformReturn, UniversalTransform, CountingPacket>(Point(100, 50, 0), packet) { SpeedLimit = 5 };
            var bPacket = new CountingPacket();
            var b = new Order<IUniversalTransformReturn, UniversalTransform, CountingPacket>(Point(200, 0, 0), bPacket);
            orders.Add(a);
            orders.Add(b);

            // The current limit caps a request of 20 at 5, and a request below it passes through
            // unchanged.
            Assert.Equal(5, orders.LimitSpeed(20));
            Assert.Equal(3, orders.LimitSpeed(3));
            Assert.True(orders.CurrentPointInFrame(new UniversalFrame(At(10, 0, 0)), out Vector3 point));
            // In the flat world the frame at x 10 only shifts the point: 100 - 10 gives 90.
            Assert.Equal(new Vector3(90, 50, 0), point);

            // 50 below the point counts as reached only when height is left out.
            Assert.False(orders.CheckReached(At(100, 0, 0), 10));
            // The mover is 50 below a's point, outside radius 10, unless the third argument leaves
            // height out of the check.
            Assert.True(orders.CheckReached(At(100, 0, 0), 10, true));
            Assert.Equal(At(100, 50, 0), orders.From.UniversalTransform);

            // b is current once a is reached, so removing it leaves no current order, unlinks a,
            // marks b deleted and finishes its packet.
            orders.Remove(b);
            Assert.Null(orders.Current);
            Assert.Null(a.Next);
            Assert.True(b.Deleted);
            Assert.Equal(1, bPacket.Finished);
            // With no current order the request is returned unchanged and there is no point to
            // report.
            Assert.Equal(20, orders.LimitSpeed(20));
            Assert.False(orders.CurrentPointInFrame(new UniversalFrame(At(0, 0, 0)), out _));

            orders.Remove(a);
            Assert.Equal(1, packet.Finished);
            // Removing a finishes its packet in turn, leaving the route empty.
            Assert.Empty(orders.Route);
        }
    }
}
