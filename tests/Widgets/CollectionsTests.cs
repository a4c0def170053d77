/*
 * Exercises the library's containers, grid stores, text helpers and tree walker, one xUnit fact
 * per group. Each fact builds instances directly, drives them through a sequence of calls, and
 * asserts on what they return or expose. Where a step should log a message, the fact calls Expect
 * with that text just before the step. Static state (the connection id counter, the scene-change
 * event) is reset or fired inside the fact that relies on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SeltaVel.Core.Arrays;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Recursion.Examples;
using SeltaVel.Core.StringGarbage;
using SeltaVel.Core.Text;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Widgets
{
    public class CollectionsTests : WidgetsWorld
    {
        /// <summary>
        /// ParentSortedList is filled in by the sorted list, and the test goes through it to report
        /// a changed key.
        /// </summary>
        private class Ranked : ISortedListItem<Ranked>
        {
            public int Key;
            public ISortedListRestricted ParentSortedList { get; set; }
            public int CompareTo(Ranked other) => Key.CompareTo(other.Key);
        }

        /// <summary>
        /// Empty class, so the pooled list can create instances itself through its no-argument Add.
        /// </summary>
        private class Box
        {
        }

        [Fact]
        public void HeapRemovalKeepsThePopOrder_AndTheDequeKeepsItsEndsThroughAResize()
        {
            var heap = new BinaryHeap<int>();
            // Inserted out of order so the heap has to reorder. The removal below then exercises
            // refilling an inner slot rather than the last one.
            foreach (var i in new[] { 1, 10, 2, 11, 12, 3, 4 })
                heap.Insert(i);

            // 11 sits under 10; the last item (4) takes its slot and must climb above 10.
            Assert.True(heap.Remove(11));
            // Removing a value that was never inserted returns false and leaves the heap
            // unchanged.
            Assert.False(heap.Remove(99));
            var popped = new List<int>();
            while (heap.Pop(out var item))
                popped.Add(item);
            // Popping drains the heap in ascending order, and 11 is gone.
            Assert.Equal(new[] { 1, 2, 3, 4, 10, 12 }, popped);

            // Capacity 2, so the third push has to grow the storage. The asserts below check that
            // both ends survive that growth.
            var deque = new Deque<int>(2);
            deque.PushBack(1);
            deque.PushBack(2);
            deque.PushFront(3);
            deque.PushBack(4);
            // The test expects the indexer to read 4, 2, 1, 3, while the ends are still read as 3
            // at the front and 4 at the back.
            Assert.Equal(new[] { 4, 2, 1, 3 }, Enumerable.Range(0, 4).Select(i => deque[i]));
            Assert.Equal(3, deque.PopFront());
            Assert.Equal(4, deque.PopBack());
            Assert.Equal(1, deque.PeekFront());
            Assert.Equal(2, deque.PeekBack());
            deque.Clear();
            // Popping after Clear throws instead of returning a default.
            Assert.Throws<InvalidOperationException>(() => deque.PopFront());

            // With capacity 1 the one pushed item is both front and back, so pushing at the front
            // can be read from the back.
            var single = new Deque<int>(1);
            single.PushFront(5);
            Assert.Equal(5, single.PeekBack());
        }

        [Fact]
        public void SortedListReordersWhenAnItemReportsANewKey()
        {
            // The collection initializer calls Add for each item, and the list comes out ordered
            // by Key whatever the insertion order.
            var list = new Collections.SortedList<Ranked> { new Ranked { Key = 3 }, new Ranked { Key = 1 }, new Ranked { Key = 2 } };
            Assert.Equal(new[] { 1, 2, 3 }, list.Select(r => r.Key));

            Ranked last = list[2];
            last.Key = 0;
            // The list does not watch Key itself. Only this Updated call moves the item from the
            // end to the front.
            last.ParentSortedList.Updated();
            Assert.Same(last, list[0]);
            bool found = list.Contains(last);
            Assert.True(found);

            var four = new Ranked { Key = 4 };
            list.Add(new Ranked { Key = 5 });
            list.Add(four);
            // After two more adds, IndexOf still points at the very instance asked for.
            Assert.Same(four, list[list.IndexOf(four)]);
        }

        [Fact]
        public void BuffersKeepTheNewestRecords()
        {
            // A fixed buffer of two that refuses a third record with ArithmeticException rather
            // than overwriting one.
            var buffer = new Collections.Buffer<int>(2);
            buffer.Add(1);
            buffer.Add(2);
            Assert.Throws<ArithmeticException>(() => buffer.Add(3));

            // Five adds into three slots overwrite the oldest two, so only 3, 4 and 5 remain.
            var circular = new CircularBuffer<int>(3);
            for (var i = 1; i <= 5; i++)
                circular.Add(i);
            Assert.Equal(5, circular.Last);
            Assert.Equal(3, circular.First);
            Assert.Equal(new[] { 3, 4, 5 }, circular.OrderValues());
            // Offset 3 equals the capacity and throws. The assert on First shows that offsets 0 to
            // 2 reach the three held records.
            Assert.Throws<ArithmeticException>(() => circular.GetByOffsetFromCurrent(3));
        }

        [Fact]
        public void FullBuffersFindTheirNewestRecord_ClearedStoresTakeWrites_AndRefListsReadBackFromJson()
        {
            var circular = new CircularBuffer<int>(3);
            circular.Add(1);
            circular.Add(2);
            int position = 0;
            // FindForwards returns the first match, 2, and advances position through the ref
            // argument.
            Assert.Equal(2, circular.FindForwards(x => x == 2, ref position));
            circular.Add(3);
            Assert.True(circular.IsFull);

            var store = new TieredStorage<int>();
            store.Write(300, 0, 0, 1);
            // Clear must leave the store writable again: the second write at the same coordinate
            // reads back 2.
            store.Clear();
            store.Write(300, 0, 0, 2);
            Assert.Equal(2, store.Read(300, 0, 0));

            var refs = new RefList<int>();
            refs.Add(4);
            refs.Add(5);
            // A round trip through JSON text rebuilds a RefList with the same items in the same
            // order.
            Assert.Equal(new[] { 4, 5 }, Helper.ConvertJsonText<RefList<int>>(Helper.Write(refs)).ToArray());
        }

        [Fact]
        public void CallbackCollectionRunsAnotherThreadsAddsOnThePerformingThread()
        {
            var ran = new List<int>();
            // The adds happen on another thread, and the test expects none of them to run until
            // Perform is called here.
            var callbacks = new CallbackCollectionAction(8);
            var writer = new Thread(() =>
            {
                callbacks.Add(() => ran.Add(1));
                callbacks.Add(() => throw new InvalidOperationException("one bad callback"));
                callbacks.Add(() => ran.Add(2));
            });
            writer.Start();
            writer.Join();
            Assert.Empty(ran);

            // The middle callback throws. The test expects that to be logged and the callbacks
            // after it to still run, giving 1 then 2.
            Expect("Unhandled exception in executing action of CallbackCollectionAction");
            callbacks.Perform();
            Assert.Equal(new[] { 1, 2 }, ran);

            // The flip sent new adds to the other bank; they run at the next Perform, once.
            callbacks.Add(() => ran.Add(3));
            callbacks.Perform();
            callbacks.Perform();
            Assert.Equal(new[] { 1, 2, 3 }, ran);
        }

        [Fact]
        public void RemovingFromThePooledListsHandsTheRemovedItemsToOnRemoveAndReusesThem()
        {
            // Add takes no item: the list creates or reuses one and returns it.
            var pooled = new ListWithPooledItems<Box>();
            var removed = new List<Box>();
            pooled.OnRemove = removed.Add;
            Box a = pooled.Add(), b = pooled.Add(), c = pooled.Add();
            // Removing index 0 hands a to OnRemove and shifts b and c down.
            pooled.RemoveAt(0);
            Assert.Equal(new[] { a }, removed);
            Assert.Equal(new[] { b, c }, pooled.ToArray());
            // The next Add hands back the removed instance a instead of creating a new one.
            Assert.Same(a, pooled.Add());

            var refs = new RefList<int>();
            var removedValues = new List<int>();
            // RefList's OnRemove takes its item by ref, so the handler is a lambda with a ref
            // parameter.
            refs.OnRemove = (ref int x) => removedValues.Add(x);
            refs.Add(1);
            refs.Add(2);
            refs.Add(3);
            refs.RemoveAt(0);
            Assert.Equal(new[] { 1 }, removedValues);
            Assert.Equal(new[] { 2, 3 }, refs.ToArray());
        }

        [Fact]
        public void ChunkListSpansChunksAndArrayPoolHandsBackClearedArrays()
        {
            // Chunked storage: 600 adds plus an insert at the front make 601 items, which the
            // reads below cross chunks to reach.
            var list = new ChunkList<int>();
            for (var i = 0; i < 600; i++)
                list.Add(i);
            list.Insert(0, -1);
            // Removes -1 and 0 to 98, so 501 items remain, with 99 first and 599 at index 500.
            list.RemoveRange(0, 100);
            Assert.Equal(501, list.Count);
            Assert.Equal(99, list[0]);
            Assert.Equal(599, list[500]);
            // Values are now consecutive from 99, so 511 sits at 511 − 99 = 412.
            Assert.Equal(412, list.IndexOf(511));
            list.Clear();
            Assert.Empty(list);

            // Arrays of length 4 come out of this pool.
            var pool = new ArrayPool<int>(4);
            int[] array = pool.Take();
            array[0] = 7;
            pool.Add(array);
            int[] again = pool.Take();
            Assert.Same(array, again);
            // The array comes back as the same instance, and the 7 written before returning it
            // reads 0, so it is cleared on reuse.
            Assert.Equal(0, again[0]);
        }

        private class Animal
        {
        }

        private class Dog : Animal
        {
        }

        [Fact]
        public void TypedTypeDictionariesKeyOnTheTypeAskedFor()
        {
            var byType = new DictionaryOfTypedTypes<Animal>();
            var dog = new Dog();
            // Both dogs are stored. The one held in an Animal variable is filed under Animal, so
            // the key is the type the caller used, not the runtime type.
            byType.Add(dog);
            Animal asAnimal = new Dog();
            byType.Add(asAnimal);
            Assert.Same(dog, byType.Get<Dog>());
            Assert.Same(asAnimal, byType.Get<Animal>());

            var made = new DictionaryOfTypedTypesWhichConstructsDefaultTypes<Animal>();
            // Nothing exists before the first request, and GetButDontMake reports that without
            // creating one.
            Assert.False(made.GetButDontMake(typeof(Dog), out _));
            Animal first = made.GetBase<Dog>();
            Assert.IsType<Dog>(first);
            // The first GetBase created a Dog; asking by Type object returns that same instance.
            Assert.Same(first, made.GetBase(typeof(Dog)));

            var withConstructor = new DictionaryOfTypesWithConstructor<int>();
            Assert.Equal("x5", withConstructor.GetOrConstruct(5, i => "x" + i));
            // The second call, with a different argument and constructor, still returns the stored
            // "x5". The entry is not keyed on the value passed.
            Assert.Equal("x5", withConstructor.GetOrConstruct(6, i => "y" + i));
        }

        private class Thing
        {
            public Vector3 P;
        }

        [Fact]
        public void ObjectStorageFindsByDistanceAndEmptiesOnASceneChange()
        {
            // The selector tells the storage where each Thing is. Every distance query below
            // measures from P.
            var storage = new ObjectStorage<Thing>(t => t.P);
            Thing near = new Thing { P = new Vector3(1, 0, 0) }, mid = new Thing { P = new Vector3(4, 0, 0) }, far = new Thing { P = new Vector3(0, 0, 10) };
            storage.Add(near);
            storage.Add(mid);
            storage.Add(far);
            Expect("Already in store");
            // Adding an instance already held logs "Already in store" and keeps the count at 3.
            storage.Add(near);
            Assert.Equal(3, storage.Count);

            // From (3, 0, 0), mid is 1 away and near is 2 away, so mid is closest.
            Assert.Same(mid, storage.GetClosest(new Vector3(3, 0, 0)));
            // Strictly inside the range: far sits exactly 10 away.
            Assert.Equal(new[] { near, mid }, storage.GetAllNearby(Vector3.zero, 10, t => true));
            // Linear falloff over 10: (10-1)/10 + (10-4)/10 + 0.
            Assert.Equal(1.5f, storage.DensityMetric(Vector3.zero, 10, t => true), 5);

            // Firing the scene-change event empties the storage. TearDown then runs once the
            // storage is no longer needed.
            GameEvents.SceneChange.CallMyEvent();
            Assert.Equal(0, storage.Count);
            storage.TearDown();
        }

        [Fact]
        public void GridStoresReadBackWhatWasWrittenAtAnyCoordinate()
        {
            var dictionary = new ThreeDDictionary<string>();
            dictionary.Write(1, -2, 3, "a");
            Assert.Equal("a", dictionary.Read(new Vector3i(1, -2, 3)));
            Assert.False(dictionary.HasEntry(1, -2, 4));
            Expect("Trying to write a null");
            // Writing null logs an error and stores nothing, so the coordinate still has no entry.
            dictionary.Write(1, -2, 4, null);
            Assert.False(dictionary.HasEntry(1, -2, 4));
            dictionary.RemoveAt(1, -2, 3);
            Assert.False(dictionary.TryRead(1, -2, 3, out _));

            // The same writes and reads run against three store types through their common base,
            // with coordinates of both signs.
            foreach (StorageAbstract<int> store in new StorageAbstract<int>[] { new HybridStorage<int>(), new TieredStorage<int>(), new OneDDictionay<int>() })
            {
                store.Write(-1, 200, 5, 7);
                store.Write(300, -300, -129, 8);
                store.Write(37, 0, 0, 9);
                Assert.Equal(7, store.Read(-1, 200, 5));
                Assert.Equal(8, store.Read(300, -300, -129));
                Assert.Equal(9, store.Read(37, 0, 0));
                // Coordinates never written read as 0, the default for int, without throwing.
                Assert.Equal(0, store.Read(36, 0, 0));
                Assert.Equal(0, store.Read(-5000, 0, 0));
            }
            // HybridStorage does not answer HasEntry and throws NotSupportedException.
            Assert.Throws<NotSupportedException>(() => new HybridStorage<int>().HasEntry(0, 0, 0));
            var oneLevel = new OneDDictionay<int>();
            oneLevel.Write(4, 5, 6, 1);
            oneLevel.RemoveAt(new Vector3i(4, 5, 6));
            Assert.False(oneLevel.HasEntry(4, 5, 6));

            var flat = new TwoDDictionaryTwoD<int>();
            flat.Write(new Vector2i(-3, 4), 0);
            // Writing 0 still creates an entry, so TryRead succeeds even though the value equals
            // the default.
            Assert.True(flat.TryRead(-3, 4, out _));
            flat.RemoveAt(-3, 4);
            Assert.False(flat.HasEntry(-3, 4));

            var ints = new ThreeDIntDictionary();
            ints.Write(0, 0, 0, -6);
            // The stored -6 matches 6 up to sign, and positive reports that the stored value was
            // negative.
            Assert.True(ints.KeyExistsAndValueEqualsUpToSign(0, 0, 0, 6, out bool positive));
            Assert.False(positive);
        }

        [Fact]
        public void HelpfulArrayBlendsBetweenCellsAndRescales()
        {
            // Cell [x, y]: x runs along the first index.
            var grid = new HelpfulArrayDouble(new double[,] { { 0, 2 }, { 4, 6 }, { 8, 10 } });
            Assert.Equal(3, grid.Width);
            Assert.Equal(2, grid.Height);
            Assert.Equal(6, grid[1, 1]);
            // Middle of the first cell: the mean of its corners (0, 2, 4, 6).
            Assert.Equal(3.0, grid[0.5, 0.5], 9);
            // x = 2 sits on the last column, y = 0.25 a quarter of the way up: 8 + 0.25 * 2.
            Assert.Equal(8.5, grid[2.0, 0.25], 9);
            // Beyond a corner the corner cell is held.
            Assert.Equal(10.0, grid[5.0, 5.0], 9);
            // Sum adds every cell: 0 + 2 + 4 + 6 + 8 + 10 = 30.
            Assert.Equal(30.0, grid.Sum(), 9);

            // Normalise01 maps the range 0 to 10 onto 0 to 1, so cell [1, 0], holding 4, becomes
            // 0.4.
            HelpfulArrayDouble unit = grid.Normalise01();
            Assert.Equal(0.4, unit[1, 0], 9);
            // The search runs along x within each y. In row y = 0 the values are 0, 4, 8, so the
            // first value above 5 is at (2, 0), before 6 at (1, 1) is reached.
            Assert.Equal(new Vector2i(2, 0), grid.FindFirst2D(v => v > 5, out bool found));
            Assert.True(found);
        }

        [Fact]
        public void BoolGridBlendsAlongAGridLineAndANonSquareGridTransposes()
        {
            var allTrue = new HelpfulArrayBool(new bool[,] { { true, true }, { true, true }, { true, true } });
            // Every cell is true, so blending along the y = 0 grid line gives exactly 1.0.
            Assert.Equal(1.0, allTrue[0.5, 0], 9);

            // Transpose swaps the axes: width 3 by height 2 becomes 2 by 3.
            HelpfulArrayDouble turned = new HelpfulArrayDouble(new double[,] { { 0, 2 }, { 4, 6 }, { 8, 10 } }).Transpose();
            Assert.Equal(2, turned.Width);
            Assert.Equal(3, turned.Height);
            // turned[x, y] equals the original [y, x]: [0, 1] reads the original [1, 0], which is
            // 4, and [1, 2] reads [2, 1], which is 10.
            Assert.Equal(4, turned[0, 1]);
            Assert.Equal(10, turned[1, 2]);
        }

        [Fact]
        public void StackRunsTheTreeBreadthFirstOrDepthFirstByInsertRule()
        {
            // The id counter and the visitation record are static. They are reset before each tree
            // is built so the ids start at 0 and the order holds only this run.
            Connection.IDCOUNTER = 0;
            Connection.VisitationOrder.Clear();
            var root = new Connection(true);
            root.FormUp(2);
            new ConnectorUsingIStackable().Run(root);
            // FormUp(2) yields seven connections, ids 0 to 6. The default insert rule visits them
            // in id order.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6 }, Connection.VisitationOrder);

            Connection.IDCOUNTER = 0;
            Connection.VisitationOrder.Clear();
            root = new Connection(true);
            root.FormUp(2);
            new ConnectorUsingIStackable { InsertRule = Recursion.StackInsertRules.NextInQueue }.Run(root);
            // With NextInQueue the walk goes down one branch before the other, giving 0, 2, 6, 5,
            // 1, 4, 3.
            Assert.Equal(new[] { 0, 2, 6, 5, 1, 4, 3 }, Connection.VisitationOrder);
        }

        [Fact]
        public void StringComposersBuildAndReuseTheirStrings()
        {
            var composer = new StringComposerInfinite<int>();
            string first = composer.S("Hp {0}").T(5).s(" of ").T(9).Done();
            Assert.Equal("Hp 5 of 9", first);
            // Building the same composition again returns the very same string instance.
            Assert.Same(first, composer.S("Hp {0}").T(5).s(" of ").T(9).Done());
            // Appending a value after Done throws.
            Assert.Throws<Exception>(() => composer.T(1));

            var multiple = new StringComposerMultiple<int>();
            Assert.Equal("Speed 5 m/s", multiple.Make("Speed {0} m/s", 5));
            // Without a {0} placeholder, the value is appended to the end of the text.
            Assert.Equal("Speed 5", multiple.Make("Speed ", 5));
            Assert.Equal("Range 3", new StringComposerSingle<int>("Range ").Make(3));
        }

        [Fact]
        public void TextLinesCarryTheirMarkupAndAge()
        {
            // AddExtraLineAtTop puts the <<top>> line first. <<…>> becomes cyan italic and <!…!>
            // becomes red bold.
            var lines = new InteractionReturn("<!Low!> ammo").AddExtraLine("second").AddExtraLineAtTop("<<top>>");
            Assert.Equal(3, lines.Count());
            Assert.Equal("<color=cyan><i>top</i></color>", lines.GetString(0));
            Assert.Equal("<color=red><b>Low</b></color> ammo", lines.GetString(1));
            // Index 3 is past the last line and reads as an empty string.
            Assert.Equal("", lines.GetString(3));
            Assert.True(lines.InformationIsCurrent);
            // Six frames of 0.02 s pass, and afterwards the lines no longer count as current.
            FrameDriver.Frames(6, 0.02f);
            Assert.False(lines.InformationIsCurrent);
            // The test expects a set of 51 lines to give a count of zero.
            Assert.Equal(0, new InteractionReturn(Enumerable.Repeat("x", 51).ToArray()).Count());

            // In a spec line, <<…>> becomes cyan bold with a colon, kept in PartA, and the value
            // goes in PartB. A plain statement stays one part.
            var info = new TechInfo().AddStatement("Armoured").AddSpec("<<Range>>", 5);
            Assert.False(info.Info[0].TwoParts);
            Assert.Equal("<color=cyan><b>Range</b></color>:", info.Info[1].PartA);
            Assert.Equal("5", info.Info[1].PartB);
        }
    }
}
