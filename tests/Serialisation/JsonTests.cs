/*
 * Tests for the JSON helpers. Helper writes and reads files and text, storing Unity vectors,
 * colours, quaternions and Version as comma-separated strings. BsonHelper round-trips objects
 * through BSON. MiscDataSerialisation keeps JSON objects and byte savers under string keys and can
 * repair stale type names with SanitiseEntry. QuickFinder scans a file for tags. Each test
 * instance creates its own temporary folder and deletes it with its contents in Dispose, so the
 * file tests cannot see each other's files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Types;
using SeltaVel.Core.Units;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Serialisation
{
    /// <summary>
    /// One field for each special conversion: Unity structs, the double vector, Version, a Length
    /// and a Settings group.
    /// </summary>
    public class Loadout
    {
        public Vector3 Aim;
        public Color Tint;
        public Quaternion Turn;
        public Vector3d Far;
        public Version Made;
        public Length Reach;
        public Settings Set;
    }

    public class Marker
    {
        public Vector3 Aim;
        public Version Made;
        public string Label;
    }

    /// <summary>
    /// Rack holds this interface, so the stored JSON carries type names, and Square nests another
    /// shape so that type-name repair has to reach inner objects.
    /// </summary>
    public interface IShape
    {
    }

    public class Square : IShape
    {
        public int Side;
        public IShape Inner;
    }

    public class Circle : IShape
    {
        public int Radius;
    }

    public class Rack
    {
        public IShape Shape;
    }

    /// <summary>Job 10: JSON, BSON, the per-blueprint bag, $type repair and the tag finder.</summary>
    public class JsonTests : SerialisationWorld
    {
        /// <summary>
        /// A Guid in the name gives every test instance its own folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "serialtests_" + Guid.NewGuid().ToString("N"));

        public JsonTests()
        {
            Directory.CreateDirectory(_folder);
        }

        /// <summary>
        /// Deletes recursively, because tests create subfolders and files inside.
        /// </summary>
        public override void Dispose()
        {
            Directory.Delete(_folder, true);
            base.Dispose();
        }

        [Fact]
        public void AnObjectWrittenToAFileReadsBackWithUnityValuesAsText()
        {
            var set = new Settings(3);
            set.Power.Us = 7.5f;
            var loadout = new Loadout
            {
                Aim = new Vector3(1f, 2.5f, -3f),
                Tint = new Color(1f, 0.5f, 0f, 1f),
                Turn = new Quaternion(0f, 0.6f, 0f, 0.8f),
                Far = new Vector3d(123456789012.5, 0, -0.25),
                Made = new Version(1, 2),
                Reach = new Length(12.5),
                Set = set
            };
            // The "sub" folder does not exist yet, so Helper.Write has to create it.
            var path = Path.Combine(_folder, "sub", "loadout.json");

            Helper.Write(path, loadout);
            var text = File.ReadAllText(path);
            // Vectors and colours are written as comma-separated text; Version writes −1 for its
            // unset build and revision; a Length is written as a plain number of metres.
            Assert.Contains("\"Aim\": \"1,2.5,-3\"", text);
            Assert.Contains("\"Tint\": \"1,0.5,0,1\"", text);
            Assert.Contains("\"Far\": \"123456789012.5,0,-0.25\"", text);
            Assert.Contains("\"Made\": \"1,2,-1,-1\"", text);
            Assert.Contains("\"Reach\": 12.5", text);

            var back = Helper.Convert<Loadout>(path);
            Assert.Equal(loadout.Aim, back.Aim);
            Assert.Equal(loadout.Tint, back.Tint);
            Assert.Equal(0.6f, back.Turn.y);
            Assert.Equal(0.8f, back.Turn.w);
            Assert.Equal(loadout.Far, back.Far);
            Assert.Equal(new Version(1, 2), back.Made);
            Assert.Equal(12.5, back.Reach.Meters);
            Assert.Equal(3u, back.Set.UniqueId);
            Assert.Equal(7.5f, back.Set.Power.Us);

            var copy = Helper.UseJsonToDeepCopy(new Marker { Aim = loadout.Aim, Made = loadout.Made, Label = "x" });
            Assert.Equal(loadout.Aim, copy.Aim);
            Assert.Equal("x", copy.Label);
            // A Version left null stays null through a write and read.
            Assert.Null(Helper.ConvertJsonText<Marker>(Helper.Write(new Marker())).Made);
        }

        [Fact]
        public void VectorTextTakesExponentsLongIntegersAndTheSpecialWordsAndRefusesAMissingComma()
        {
            // Vector text may have spaces after commas, exponents, long integers and the words
            // NaN, Infinity and −Infinity.
            var parsed = Helper.ConvertJsonText<Loadout>(
                "{\"Aim\":\"0.1, -2.5E2, 12345678\",\"Turn\":\"NaN,Infinity,-Infinity,0\",\"Far\":\"1E+30,-7,0.001\"}");

            Assert.Equal(new Vector3(0.1f, -250f, 12345678f), parsed.Aim);
            Assert.True(float.IsNaN(parsed.Turn.x));
            Assert.True(float.IsPositiveInfinity(parsed.Turn.y));
            Assert.True(float.IsNegativeInfinity(parsed.Turn.z));
            Assert.Equal(0f, parsed.Turn.w);
            Assert.Equal(new Vector3d(1E+25, -7, 0.001), parsed.Far);

            // Components not separated by a comma give a FormatException, and a missing file gives
            // an ArgumentException.
            Assert.IsType<FormatException>(Record.Exception(() => Helper.ConvertJsonText<Loadout>("{\"Aim\":\"1 2,3\"}")));
            Assert.IsType<ArgumentException>(Record.Exception(() => Helper.Convert<Loadout>(Path.Combine(_folder, "missing.json"))));
            // A type name in the text is followed for the program's own types and plain collections, not for other framework types.
            Assert.IsType<List<int>>(Helper.ConvertJsonText<object>("{\"$type\":\"System.Collections.Generic.List`1[[System.Int32, mscorlib]], mscorlib\",\"$values\":[1]}"));
            Assert.IsType<JsonSerializationException>(Record.Exception(() => Helper.ConvertJsonText<object>("{\"$type\":\"System.Text.StringBuilder, mscorlib\"}")));
        }

        [Fact]
        public void BsonReadsBackWhatItWrote()
        {
            var marker = new Marker { Aim = new Vector3(1f, 2.5f, -3f), Made = new Version(4, 0, 2), Label = "bow" };

            var back = BsonHelper.FromBson<Marker>(BsonHelper.ToBson(marker));

            Assert.Equal(marker.Aim, back.Aim);
            Assert.Equal(marker.Made, back.Made);
            Assert.Equal("bow", back.Label);
        }

        [Fact]
        public void ASettingGroupInsideAnObjectSurvivesTheBsonRoundTrip()
        {
            var set = new Settings(3);
            set.Power.Us = 7.5f;

            var back = BsonHelper.FromBson<Loadout>(BsonHelper.ToBson(new Loadout { Made = new Version(1, 2), Set = set }));

            Assert.Equal(3u, back.Set.UniqueId);
            Assert.Equal(7.5f, back.Set.Power.Us);
        }

        [Fact]
        public void TheBagKeepsObjectsAndSaversUnderKeysAndReportsWhatItCannotRead()
        {
            var bag = new MiscDataSerialisation();
            bag.DumpInfo("marker", new Marker { Aim = new Vector3(1f, 2f, 3f), Made = new Version(1, 0), Label = "bow" });
            var saver = new SuperSaverBytesWithId(true);
            saver.WriteHeader(4);
            saver.ById(0u, 2.5f, out _);
            // The bag stores the saver; GetByteSaver hands back a reader positioned so that header
            // 4 can be found.
            bag.DumpByteSaver("set", saver);

            Assert.True(bag.GetInfo("marker", out Marker marker));
            Assert.Equal(new Vector3(1f, 2f, 3f), marker.Aim);
            Assert.True(bag.GetByteSaver("set", out var reader));
            Assert.True(reader.FindHeader(4, out _));
            Assert.Equal(2.5f, reader.ById(0u, 0f, out _));

            // BlockField hides an entry without deleting it, and UnblockField makes it readable
            // again.
            bag.BlockField("marker");
            Assert.False(bag.GetInfo("marker", out Marker _));
            bag.UnblockField("marker");
            Assert.True(bag.GetInfo("marker", out Marker _));

            // The copy is independent: wiping the entry in the original leaves it in the copy.
            var copy = bag.DeepCopy();
            bag.WipeField("marker");
            Assert.False(bag.HasInfo("marker"));
            Assert.True(copy.HasInfo("marker"));

            // Text that cannot be decoded as bytes gives false and a null reader instead of
            // throwing.
            bag.DumpBytes("broken", "not base64!");
            Assert.False(bag.GetByteSaver("broken", out var none));
            Assert.Null(none);
            // An entry whose vector text fails to parse gives false, and so does a key that was
            // never stored.
            bag.DumpBytes("bad vector", "{\"Aim\":\"1 2,3\"}");
            Assert.False(bag.GetInfo("bad vector", out Marker _));
            Assert.False(bag.GetInfo("absent", out Marker _));
            // Reading has its own error handler: a failed write still throws afterwards.
            var loop = new System.Collections.Generic.List<object>();
            // A list that contains itself cannot be serialised, so the write throws.
            loop.Add(loop);
            Assert.Throws<Newtonsoft.Json.JsonSerializationException>(() => bag.DumpInfo("loop", loop));
        }

        [Fact]
        public void TypeNamesOfMovedClassesAreRepairedThroughoutAnEntry()
        {
            const string retired = "Retired.Game.Build.From.Long.Ago.With.A.Deep.Namespace.For.Every.Shape.";
            var bag = new MiscDataSerialisation();
            bag.DumpInfo("rack", new Rack { Shape = new Square { Side = 2, Inner = new Circle { Radius = 3 } } });
            Assert.True(bag.GetInfo("rack", out Rack _));
            // Rewriting the namespace and assembly in the stored JSON leaves type names that no
            // longer resolve, so the read fails.
            bag.JsonDictionary["rack"] = bag.JsonDictionary["rack"]
                .Replace("SeltaVel.Core.Tests.Serialisation.", retired)
                .Replace(", SeltaVel.Core.Tests\"", ", Retired.Shapes\"");
            Assert.False(bag.GetInfo("rack", out Rack _));

            // ByInterface registers the IShape implementations, and SanitiseEntry maps the stale
            // names back to them throughout the entry, including the nested Circle.
            bag.SanitiseEntry("rack", new ByInterface().AddInterfaceTypes<IShape>());

            Assert.True(bag.GetInfo("rack", out Rack rack));
            var square = Assert.IsType<Square>(rack.Shape);
            Assert.Equal(2, square.Side);
            Assert.Equal(3, Assert.IsType<Circle>(square.Inner).Radius);
        }

        [Fact]
        public void TheTagFinderReadsValuesStraightFromTheFile()
        {
            var path = Path.Combine(_folder, "tags.json");
            File.WriteAllText(path, "{\"Name\":\"Gun\",\"Count\":12,\"Scale\":2.5}");

            using (var finder = new QuickFinder(path))
            {
                Assert.True(finder.FindInt("\"Count\":", out int count));
                Assert.Equal(12, count);
                Assert.True(finder.FindFloat("\"Scale\":", out float scale));
                Assert.Equal(2.5f, scale);
                var at = 0;
                // Find returns the raw value after the tag, quotes included, and moves at to 13,
                // the comma after "Gun".
                Assert.True(finder.Find("\"Name\":", out string name, ref at));
                Assert.Equal("\"Gun\"", name);
                Assert.Equal(13, at);
                // FindStart sets at to where the tag starts: index 14, the quote before Count.
                Assert.True(finder.FindStart("\"Count\":", ref at));
                Assert.Equal(14, at);
                // A failed Find leaves at unchanged, and a failed FindInt returns −1.
                Assert.False(finder.Find("\"Missing\":", out string _, ref at));
                Assert.Equal(14, at);
                Assert.False(finder.FindInt("\"Missing\":", out int missing));
                Assert.Equal(-1, missing);
            }
        }

        [Fact]
        public void TheTagFinderFindsAMatchThatStartsInsideAFailedOne()
        {
            var path = Path.Combine(_folder, "repeat.txt");
            File.WriteAllText(path, "xaab");

            using (var finder = new QuickFinder(path))
            {
                // In "xaab" the attempt at index 1 for "ab" fails on the second 'a', and the match
                // at 2 begins inside that failed attempt.
                Assert.Equal(2, finder.IndexOf("ab".ToCharArray(), 0));
                Assert.Equal(1, finder.IndexOf("aab".ToCharArray(), 0));
                Assert.Equal(-1, finder.IndexOf("ba".ToCharArray(), 0));
            }
        }
    }
}
