/*
 * Checks the scene and extension helpers against a live Unity scene. It covers creating, finding
 * and reusing child transforms, loading a JPEG from disk and writing to the clipboard, and the
 * small formatting and counting helpers. It also covers draining concurrent collections through
 * ICleanUp, the GameObject, Transform and AudioSource extensions, reflection over implementers of
 * an interface, and sequence, file, dirty-flag and timing helpers. The IPaintable types give the
 * reflection test a fixed set to find.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Help
{
    /// <summary>
    /// Marker interface with no members, implemented below in three different ways for the
    /// reflection test.
    /// </summary>
    public interface IPaintable
    {
    }

    /// <summary>
    /// Component implementer; it is both added to a GameObject and expected among the types Mirror
    /// finds.
    /// </summary>
    public class PaintedHull : MonoBehaviour, IPaintable
    {
    }

    /// <summary>
    /// Plain class implementer with a default constructor, so Mirror can construct it.
    /// </summary>
    public class PaintedDeck : IPaintable
    {
    }

    /// <summary>
    /// Abstract, so the reflection test expects it to be left out of the found types.
    /// </summary>
    public abstract class PaintedNothing : IPaintable
    {
    }

    public class SceneAndExtensionsTests : HelpWorld
    {
        /// <summary>A red 3 × 2 JPEG.</summary>
        private const string RedJpg =
            "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDAAMCAgMCAgMDAwMEAwMEBQgFBQQEBQoHBwYIDAoMDAsKCwsNDhIQDQ4RDgsLEBYQERMUFRUVDA8XGBYUGBIUFRT/2wBDAQMEBAUEBQkFBQkUDQsNFBQUFBQUFBQUFBQUFBQUFBQUFBQUFBQUFBQUFBQUFBQUFBQUFBQUFBQUFBQUFBQUFBT/wAARCAACAAMDAREAAhEBAxEB/8QAFAABAAAAAAAAAAAAAAAAAAAACP/EABQQAQAAAAAAAAAAAAAAAAAAAAD/xAAVAQEBAAAAAAAAAAAAAAAAAAAHCf/EABQRAQAAAAAAAAAAAAAAAAAAAAD/2gAMAwEAAhEDEQA/ADoDFU3/2Q==";

        /// <summary>
        /// Records whether CleanUp ran, so the drain tests can confirm each item was cleaned.
        /// </summary>
        private class Part : ICleanUp
        {
            public bool Cleaned;
            public void CleanUp() => Cleaned = true;
        }

        /// <summary>
        /// Level's setter goes through SetField, which is what marks the object dirty for UseDirty.
        /// </summary>
        private class Settings : DirtyType
        {
            private int _level;
            public int Level { get => _level; set => SetField(ref _level, value); }
        }

        [Fact]
        public void ChildTransformsArePlacedFoundAndReused()
        {
            // The root is moved and turned, so a child placed at the parent differs visibly from
            // one placed at the parent's local origin.
            var root = new GameObject("Root").transform;
            root.position = new Vector3(1, 2, 3);
            root.rotation = Quaternion.Euler(0, 90, 0);

            // One copy sits where the parent is; the others at its local origin, made only once.
            Transform copy = Aux.CreateChildTransform("Copy", root);
            Assert.Same(root, copy.parent);
            Near(new Vector3(1, 2, 3), copy.position);
            Near(root.rotation, copy.rotation);
            // With the parent given first, the child sits at the parent's local origin.
            Transform local = Aux.CreateChildTransform(root, "Local");
            Near(Vector3.zero, local.localPosition);
            // A second request for the same name returns the existing child's GameObject instead
            // of making another.
            Assert.Same(local.gameObject, Aux.CreateChildTransformIfItDoesntExist(root, "Local"));
            GameObject ball = Aux.CreateChildPrimative(root, "Ball", PrimitiveType.Sphere);
            Assert.NotNull(ball.GetComponent<SphereCollider>());
            // The name decides reuse: asking for a cube under "Ball" returns the existing sphere.
            Assert.Same(ball, Aux.CreateChildPrimative(root, "Ball", PrimitiveType.Cube));
            Transform deep = Aux.CreateChildTransform(local, "Deep");

            // The search ignores case, since "DEEP" finds "Deep".
            Assert.Same(deep, Aux.SearchInHierarchy(root, "DEEP"));
            Assert.Null(Aux.SearchInHierarchy(root, "Missing"));
            var names = new List<string>();
            Aux.DoInHierarchy(root, t => names.Add(t.name));
            // The visit is depth-first with the parent first: Deep, under Local, comes before
            // Ball, the root's later child.
            Assert.Equal(new[] { "Root", "Copy", "Local", "Deep", "Ball" }, names);

            deep.localRotation = Quaternion.Euler(20, 30, 40);
            Aux.StandVerticalInsideTransform(deep, local);
            // Pitch 20 and roll 40 are removed; only the yaw of 30 survives.
            Near(Quaternion.Euler(0, 30, 0), deep.localRotation);
            Aux.HideInEditor(deep);
            Assert.Equal(HideFlags.HideInHierarchy | HideFlags.HideInInspector | HideFlags.NotEditable, deep.hideFlags);
        }

        [Fact]
        public void PicturesLoadAndTextGoesToTheClipboard()
        {
            // A fresh GUID-named folder keeps runs apart, and the finally block deletes it with
            // its contents even when an assertion fails.
            string dir = Path.Combine(Path.GetTempPath(), "seltavel_help_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string file = Path.Combine(dir, "red.jpg");
                File.WriteAllBytes(file, Convert.FromBase64String(RedJpg));
                Texture2D picture = Aux.LoadJpg(file);
                Assert.Equal(3, picture.width);
                Assert.Equal(2, picture.height);
                Color pixel = picture.GetPixel(1, 1);
                // JPEG is lossy, so the colour is checked within a margin; the pixel's text is the
                // failure message.
                Assert.True(pixel.r > 0.9f && pixel.g < 0.1f && pixel.b < 0.1f, pixel.ToString());
                // A missing file gives null rather than an exception.
                Assert.Null(Aux.LoadJpg(Path.Combine(dir, "none.jpg")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }

            Aux.CopyToClipboard("fleet orders");
            Assert.Equal("fleet orders", GUIUtility.systemCopyBuffer);
        }

        [Fact]
        public void SmallAuxHelpersFormatCountAndDrain()
        {
            Assert.Equal("1st", Aux.GetFleetPrefix(0));
            Assert.Equal("3rd", Aux.GetFleetPrefix(3));
            Assert.Equal("22nd", Aux.GetFleetPrefix(30));
            // 0.256 becomes 25.6%, rounded to 26%.
            Assert.Equal("26%", Aux.AsPercentage(0.256f));
            // Yaw, then pitch up as positive, then roll.
            Assert.Equal("90, 10, 0", Aux.EulerAnglesToString(new Vector3(350, 90, 0)));
            // One decimal place with trailing zeros dropped: 1.26 gives 1.3 and -2 gives -2.
            Assert.Equal("(1.3,-2,0)", Aux.Vector3ToCoordsString(new Vector3(1.26f, -2, 0)));
            Assert.Equal("(1,-2,3)", Aux.Vector3iToCoordsString(new Vector3i(1, -2, 3)));
            // An even number is raised to the next odd one; an odd number is kept.
            Assert.Equal(5, Aux.MakeOddIncrease(4));
            Assert.Equal(5, Aux.MakeOddIncrease(5));
            // Counts the true arguments, so two of three gives 2.
            Assert.Equal(2, Aux.BoolCounter(true, false, true));
            Assert.Equal("abc", Aux.LimitLength("abcdef", 3));
            Assert.Equal(4f, Aux.NanToNewValue(float.NaN, 4));

            // A fully pressed axis gives 1, a rising one its rise, one held after rising 1, released 0.
            Near(new Vector3(1, 0.3f, 0), Aux.AnalogueToButton(new Vector3(1, 0.5f, 0), new Vector3(1, 0.2f, 0.4f), Vector3.zero));
            Near(new Vector3(-1, 1, 0), Aux.AnalogueToButton(new Vector3(-0.5f, 0.5f, 0.5f), new Vector3(-0.5f, 0.5f, 0.7f), new Vector3(0, 0.2f, 0.7f)));

            var bag = new ConcurrentBag<Part> { new Part(), new Part() };
            List<Part> parts = bag.ToList();
            // Returns null, leaves the bag empty and calls CleanUp on every item; the list was
            // copied first because the bag is emptied.
            Assert.Null(Aux.DestroyConcurrentBag(bag));
            Assert.True(bag.IsEmpty);
            Assert.All(parts, p => Assert.True(p.Cleaned));
            var queue = new ConcurrentQueue<Part>(new[] { new Part() });
            // The item is kept before draining, since the queue no longer holds it afterwards.
            Part queued = queue.First();
            Aux.DestroyConcurrentQueue(queue);
            Assert.True(queued.Cleaned);
        }

        [Fact]
        public void GameObjectAndTransformExtensionsArrangeTheScene()
        {
            var ship = new GameObject("Ship(Clone)");
            ship.transform.RemoveCloneFromName();
            Assert.Equal("Ship", ship.name);

            GameObject hull = ship.EnsureChild("Hull");
            hull.transform.localPosition = Vector3.one;
            Assert.Same(hull, ship.EnsureChild("Hull"));
            // Reusing an existing child also resets its local position to zero.
            Assert.Equal(Vector3.zero, hull.transform.localPosition);
            // The component goes on the existing Hull child, and a second call returns that same
            // component.
            BoxCollider box = ship.EnsureChildWithComponent<BoxCollider>("Hull");
            Assert.Same(hull, box.gameObject);
            Assert.Same(box, ship.EnsureChildWithComponent<BoxCollider>("Hull"));
            Rigidbody body = ship.EnsureComponent<Rigidbody>();
            Assert.Same(body, ship.EnsureComponent<Rigidbody>());
            // GetInterface finds nothing until a component implementing the interface is added.
            Assert.Null(ship.GetInterface<IPaintable>());
            PaintedHull paint = ship.AddComponent<PaintedHull>();
            Assert.Same(paint, ship.GetInterface<IPaintable>());

            // Names on one level are tried before going deeper.
            Transform nose = hull.EnsureChild("Nose").transform;
            // With names "Nose" and "Hull", Hull is found on the first level before Nose, which is
            // one level deeper.
            Assert.Same(hull.transform, ship.transform.FindInHierarchy("Nose", "Hull"));
            Assert.Same(nose, ship.transform.FindInHierarchy("Nose"));
            Assert.Null(ship.transform.FindInHierarchy("Tail"));

            ship.transform.rotation = Quaternion.Euler(10, 20, 30);
            ship.transform.SetRotationWithoutRoll();
            // Pitch 10 and yaw 20 are kept and the roll of 30 is removed.
            Near(Quaternion.Euler(10, 20, 0), ship.transform.rotation);
            ship.transform.SetRotationYawOnly();
            Near(Quaternion.Euler(0, 20, 0), ship.transform.rotation);

            GameObject marker = ship.EnsureFind("Marker");
            Assert.Same(marker, ship.EnsureFind("Marker"));
            marker.transform.position = new Vector3(5, 0, 0);
            // The ship moves to the marker's position and reports true; a name that cannot be
            // found reports false.
            Assert.True(ship.ParentToThisPlace("Marker"));
            Near(new Vector3(5, 0, 0), ship.transform.position);
            Assert.False(hull.ParentToThisPlace("Nowhere"));
            ship.transform.DestroyChildren();
            Assert.Equal(0, ship.transform.childCount);

            // Halves round to even: 2.5 gives 2 and 3.5 gives 4, while -1.4 gives -1.
            Assert.Equal(new Vector3(2, 4, -1), new Vector3(2.5f, 3.5f, -1.4f).Round());

            // A mono clip of 44100 samples at 44100 Hz is one second long.
            var clip = AudioClip.Create("hum", 44100, 1, 44100, false);
            var speaker = ship.AddComponent<AudioSource>();
            speaker.PlayLooped(clip);
            Assert.True(speaker.loop);
            Assert.True(speaker.isPlaying);
            Assert.Same(clip, speaker.clip);
            double before = AudioSettings.dspTime;
            speaker.PlayFromTill(clip, 0.25f, 0.75f);
            double after = AudioSettings.dspTime;
            Assert.InRange(speaker.time, 0.25f, 0.3f);
            // Playing from 0.25 to 0.75 schedules the end half a second of DSP time after the
            // call, so the bounds bracket the call with dspTime read before and after.
            Assert.InRange(speaker.ScheduledEndTime, before + 0.5, after + 0.5);
        }

        [Fact]
        public void MirrorFindsEveryConcreteImplementerInTheLoadedAssemblies()
        {
            // Sorting by name makes the comparison independent of the order the types are found
            // in.
            Assert.Equal(new[] { typeof(PaintedDeck), typeof(PaintedHull) }, Mirror.GetAllOfInterface<IPaintable>().OrderBy(t => t.Name));
            Assert.Contains(Mirror.ConstructAllOfInterface<IPaintable>().Where(p => p is PaintedDeck), p => p is PaintedDeck);
            // Clusterer's assembly loads without errors, so the out flag is false.
            Assert.Contains(typeof(Aux).Assembly.GetLoadableTypes(out bool error), t => t == typeof(Clusterer));
            Assert.False(error);
        }

        [Fact]
        public void SequenceAndTimingExtensionsPickCountAndRun()
        {
            var words = new[] { "a", "bbb", "ccc", "dd" };
            // With ties at length 3, the first of "bbb" and "ccc" wins, and an empty array gives
            // null.
            Assert.Equal("bbb", words.ArgMax(w => w.Length));
            Assert.Equal("a", words.ArgMin(w => w.Length));
            Assert.Null(new string[0].ArgMax(w => w.Length));
            // The float-list form returns an index: the first 5 is at 1, and an empty list gives
            // -1.
            Assert.Equal(1, new List<float> { 1, 5, 5, 2 }.ArgMax());
            Assert.Equal(-1, new List<float>().ArgMax());
            Assert.Equal(new[] { 1, 2 }, new[] { 1, 2, 3 }.NotLast());
            Assert.Empty(new[] { 1 }.NotLast());

            var unique = new List<int>();
            // Repeats are skipped and first-seen order is kept, so 3, 1, 3, 2, 1 yields 3, 1, 2.
            IEnumerator<int> e = new List<int> { 3, 1, 3, 2, 1 }.GetEnumerator().Unique();
            while (e.MoveNext())
                unique.Add(e.Current);
            Assert.Equal(new[] { 3, 1, 2 }, unique);
            var indexed = new List<string>();
            words.Each((w, i) => indexed.Add(i + w));
            Assert.Equal(new[] { "0a", "1bbb", "2ccc", "3dd" }, indexed);

            var file = new FileInfo(Path.Combine(Path.GetTempPath(), "dir", "a.tar.gz"));
            // Only the last extension is removed, so "a.tar.gz" becomes "a.tar".
            Assert.Equal("a.tar", file.FileNameNoExtension());
            Assert.Equal(Path.Combine(Path.GetTempPath(), "dir", "a.tar"), file.FilePathAndNameNoExtension());

            var settings = new Settings();
            settings.Level = 0;
            // Setting Level to its current value, 0, leaves the object clean.
            Assert.False(settings.UseDirty());
            settings.Level = 3;
            Assert.True(settings.UseDirty());
            // UseDirty reports the flag and clears it, so a second call returns false.
            Assert.False(settings.UseDirty());

            int runs = 0, sum = 0;
            var watch = new Stopwatch();
            // Both overloads run the action five times; the indexed one passes 0 to 4, and the
            // watch is left running.
            Assert.InRange(watch.RunTests(() => runs++, 5), 0, 1000);
            watch.RunTests(i => sum += i, 5);
            Assert.Equal(5, runs);
            Assert.Equal(0 + 1 + 2 + 3 + 4, sum);
            Assert.True(watch.IsRunning);

            var first = new System.Random(11);
            var second = new System.Random(11);
            // The same seed gives the same NextInt32, and NextDouble with bounds stays within
            // them.
            Assert.Equal(first.NextInt32(), second.NextInt32());
            Assert.InRange(first.NextDouble(-2.0, -1.0), -2.0, -1.0);
        }
    }
}
