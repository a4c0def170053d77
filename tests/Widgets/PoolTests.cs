/*
 * Exercises the pooling layers: Pooler's one-per-type component pools that build their copies over
 * several frames, PoolIndex slot cycling with a cap for clients, SimplePooler pools of plain
 * objects, VersionedReference going null on reuse, and pools shared across threads. It also checks
 * cut sound clips and the fallback when the sound manager is destroyed. PoolWorld gives each test
 * emptied pools, a disconnected network and a new coroutine runner, which spawning over frames
 * depends on.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SeltaVel.Core.Constants;
using SeltaVel.Core.ImageFinder;
using SeltaVel.Core.ObjectPooling.Concurrency.ReallySimple;
using SeltaVel.Core.ObjectPooling.Concurrency.Simple;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Timing.Internal;
using SeltaVel.Core.UiSounds;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Widgets
{
    /// <summary>
    /// A minimal pooled component; IsActive reads the object's own active flag, so parked copies
    /// read as inactive.
    /// </summary>
    public class Shell : MonoBehaviour, IPooled
    {
        public IPool Pool { get; set; }
        public int IndexInPool { get; set; }
        public bool IsActive => gameObject.activeSelf;
    }

    /// <summary>
    /// Records whether PoolBuild ran, so a test can see when a spawn spread over frames has
    /// finished.
    /// </summary>
    public class ShellPool : GenericPool<Shell>
    {
        public bool Built;
        public override void Reset() { }
        protected override void PoolBuild() => Built = true;
    }

    /// <summary>
    /// A world with the pools torn down as between test runs, a coroutine runner, and no network.
    /// </summary>
    public abstract class PoolWorld : WidgetsWorld
    {
        protected PoolWorld()
        {
            // Teardown clears the pools an earlier test made, then the network is set to
            // disconnected so pools act as on a single machine.
            TestTearDown.PerformTeardown();
            Get.IsUnitTesting = false;
            Net.Update(NetworkType.Disconnected, default(NetworkPlayer));
            CoroutineRunner.i = null;
            new GameObject("coroutine runner").AddComponent<CoroutineRunner>();
        }

        public override void Dispose()
        {
            // Disconnects again so a role a test set, such as client, does not reach the next
            // test.
            Net.Update(NetworkType.Disconnected, default(NetworkPlayer));
            CoroutineRunner.i = null;
            base.Dispose();
        }
    }

    public class PoolTests : PoolWorld
    {
        [Fact]
        public void PoolerKeepsOnePoolPerTypeWhichSpawnsParkedCopiesOverFrames()
        {
            ShellPool pool = Pooler.GetPool<ShellPool>();
            Assert.Same(pool, Pooler.GetPool<ShellPool>());
            Assert.Equal("POOLS", pool.transform.parent.name);
            Assert.Equal("ShellPool", pool.name);

            var prefab = new GameObject("shell");
            // Spawning is spread over frames: PoolBuild has not run right after the call, only
            // after three frames, and each copy is then parked inactive at y = -1000 under the
            // pool, knowing its pool and index.
            pool.Spawn(3, prefab);
            Assert.False(pool.Built);
            FrameDriver.Frames(3);
            Assert.True(pool.Built);
            Assert.Equal(3, pool.PoolArray.Length);
            for (var i = 0; i < 3; i++)
            {
                Shell shell = pool.PoolArray[i];
                Assert.Same(pool, shell.Pool);
                Assert.Equal(i, shell.IndexInPool);
                Assert.False(shell.IsActive);
                Assert.Same(pool.transform, shell.transform.parent);
                Assert.Equal(new Vector3(0, -1000, 0), shell.transform.position);
            }
        }

        /// <summary>
        /// A 1 s clip cut to 0.25 s reports 0.25 s. A destroyed sound manager gives way to a mock.
        /// A pool of 25 grown by 5 holds 30 copies.
        /// </summary>
        [Fact]
        public void CutSoundsReportTheirCutLengthDestroyedManagersGiveMocksAndPoolsGrowByTheRequest()
        {
            // 1000 samples at 1000 per second make a 1 s clip; cutting from 0.25 to 0.5 leaves
            // 0.25 s.
            var sound = new SoundResources(new Loader<AudioClip>(() => AudioClip.Create("horn", 1000, 1, 1000, false))) { StartTime = 0.25f, EndTime = 0.5f };
            Assert.True(sound.GetBaseType(out AudioClip cut));
            Assert.Equal(0.25f, cut.length, 5);
            Assert.Equal(0.25f, sound.ClipDuration, 5);

            var manager = new GameObject("ui sounds").AddComponent<GUISoundManager>();
            Object.Destroy(manager.gameObject);
            // Destroy takes effect at the end of a frame, so one frame must run before
            // GetSingleton falls back to the mock.
            FrameDriver.Frame();
            Assert.IsType<MockSoundManager>(GUISoundManager.GetSingleton());

            ShellPool pool = Pooler.GetPool<ShellPool>();
            var prefab = new GameObject("shell");
            pool.Spawn(25, prefab);
            FrameDriver.Frames(5);
            // Growing by 5 after 25 gives 30 children whose indices run unbroken from 0 to 29.
            pool.Spawn(5, prefab);
            FrameDriver.Frames(5);
            Assert.Equal(30, pool.PoolSize);
            Assert.Equal(30, pool.transform.childCount);
            Assert.Equal(Enumerable.Range(0, 30), pool.PoolArray.Select(s => s.IndexInPool));
        }

        [Fact]
        public void PoolIndexCyclesTheUsableSlotsAndStopsAfterALap()
        {
            var index = new PoolIndex { PoolSize = 3 };
            // With PoolSize 3 the index wraps: 0, 1, 2, 0.
            Assert.Equal(new[] { 0, 1, 2, 0 }, Enumerable.Range(0, 4).Select(i => index.CycleIndex()));

            int cycles = 0, slot = 0;
            var found = new List<bool>();
            for (var i = 0; i < 4; i++)
                found.Add(index.CycleInactiveIndex(ref cycles, ref slot));
            Assert.Equal(new[] { true, true, true, false }, found);

            // The cap only applies as a client: 3 usable while disconnected, 2 once a client.
            index.MultiplayerPoolCap = 2;
            Assert.Equal(3, index.UsablePoolSize);
            Net.Update(NetworkType.Client, default(NetworkPlayer));
            Assert.Equal(2, index.UsablePoolSize);
        }

        /// <summary>
        /// Carries an InstanceVersion, which is what lets a VersionedReference notice the bullet
        /// was reused.
        /// </summary>
        public class Bullet : ISimplePooled, IVersionedInstance
        {
            public ISimplePool Pool { get; set; }
            public int IndexInPool { get; set; }
            public bool IsActive => true;
            public InstanceVersion InstanceVersion { get; } = new InstanceVersion();
        }

        public class BulletPool : GenericSimplePool<Bullet>
        {
            public override void Reset() { }
        }

        [Fact]
        public void SimplePoolerMakesItsPoolOnceAndTeardownForgetsIt()
        {
            Assert.False(SimplePooler.GetPoolOnlyIfExists(out BulletPool _));
            var pool = SimplePooler.GetPool<BulletPool>();
            Assert.Same(pool, SimplePooler.GetPool<BulletPool>());
            // Unlike Pooler, no frame is needed: indices 0 to 3 and the pool link are there right
            // after Spawn.
            pool.Spawn(4);
            Assert.Equal(new[] { 0, 1, 2, 3 }, pool.PoolArray.Select(b => b.IndexInPool));
            Assert.All(pool.PoolArray, b => Assert.Same(pool, b.Pool));

            TestTearDown.PerformTeardown();
            Get.IsUnitTesting = false;
            Assert.False(SimplePooler.GetPoolOnlyIfExists(out BulletPool _));
        }

        [Fact]
        public void VersionedReferenceGoesNullOnceItsTargetIsReused()
        {
            var bullet = new Bullet();
            VersionedReference<Bullet> reference = bullet;
            VersionedReference<Bullet> copy = reference;
            Assert.Same(bullet, (Bullet)reference);

            // Raising the version marks the bullet as reused, so the reference and its copy both
            // read null; assigning Instance again follows the new version.
            bullet.InstanceVersion.Increment();
            Assert.Null(reference.Instance);
            Assert.Null((Bullet)copy);

            reference.Instance = bullet;
            Assert.Same(bullet, reference.Instance);
        }

        private class Token : Recyclable
        {
        }

        private class Plain : IReallySimpleRecycle
        {
            public readonly List<bool> Recycled = new List<bool>();
            public void Recycle(bool calledProperly = true) => Recycled.Add(calledProperly);
        }

        [Fact]
        public void ConcurrentPoolsHandOutDistinctSlotsAndReplaceOnesStillHeld()
        {
            // 4 threads taking 25 each empty a 100-slot pool: 100 distinct objects, none made
            // extra, all 100 checked out.
            var pool = new SimpleConcurrentPool<Token>(100, () => new Token());
            var taken = new List<Token>[4];
            var threads = Enumerable.Range(0, 4).Select(t => new Thread(() =>
            {
                var mine = new List<Token>();
                for (var i = 0; i < 25; i++)
                    mine.Add(pool.Acquire());
                taken[t] = mine;
            })).ToList();
            threads.ForEach(t => t.Start());
            threads.ForEach(t => t.Join());
            Assert.Equal(100, taken.SelectMany(l => l).Distinct().Count());
            Assert.Equal(0, pool.SpecialsMade);
            Assert.Equal(100, pool.ObjectsCheckedOut);

            var small = new SimpleConcurrentPool<Token>(2, () => new Token());
            Token a = small.Acquire(), b = small.Acquire();
            // a needs two TryRelease calls before it reports Free; its slot is then handed out
            // again.
            Assert.Equal(ObjectUsage.StillInUse, a.TryRelease());
            Assert.Equal(ObjectUsage.Free, a.TryRelease());
            Assert.Equal(1, small.ObjectsCheckedOut);
            Assert.Same(a, small.Acquire());
            // b is still held, so its slot is freed and a new object goes out instead.
            Token extra = small.Acquire();
            Assert.NotSame(b, extra);
            Assert.True(extra.InUse);
            Assert.Equal(1, small.SpecialsMade);
            Assert.Equal(2, small.ObjectsCheckedOut);
            // b left the ring when its slot was forced, so no later caller is given it too.
            small.Acquire();
            Assert.NotSame(b, small.Acquire());

            var simple = new ReallySimpleConcurrentPool<Plain>(3, () => new Plain());
            // Three slots handed out in turn, so the fourth acquire returns the first object
            // again; by then it has been recycled twice with false.
            var held = Enumerable.Range(0, 4).Select(i => simple.Acquire()).ToList();
            Assert.Same(held[0], held[3]);
            Assert.Equal(new[] { false, false }, held[0].Recycled);
            // Recycles each listed entry with true and empties the list; the first object appears
            // twice, so it gets two trues.
            simple.ClearOutThisList(held);
            Assert.Empty(held);
            Assert.Equal(new[] { false, false, true, true }, simple.GetPoolForTesting()[0].Recycled);
            Assert.Equal(4, simple.Acquired);
        }
    }
}
