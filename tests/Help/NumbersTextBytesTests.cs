/*
 * Checks the library's clamping, rounding, interpolation, physical formulas, byte conversions,
 * hashing, string parsing and colour-flag encoding against hand-worked values under the HelpWorld
 * fixture. Each fact groups one family of static helpers and asserts exact results, passing a
 * precision argument where float rounding matters. The colour facts go from the channel encoding
 * itself up to ManipulateVertexColors, which writes such encoded channels into a mesh's vertex
 * colours, so a change to EncodeColourChanel or DecodeFlag shows in both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Help
{
    using Maths = SeltaVel.Core.Help.Maths;

    public class NumbersTextBytesTests : HelpWorld
    {
        [Fact]
        public void NumbersAreClampedWrappedAndRounded()
        {
            // Loop wraps by the range's width, 370 − 360 = 10 and −20 + 360 = 340, while Clamp
            // stops at the upper bound.
            Assert.Equal(10f, Clamping.ClampThis(370, ClampMode.Loop, 0, 360));
            Assert.Equal(340f, Clamping.ClampThis(-20, ClampMode.Loop, 0, 360));
            Assert.Equal(360f, Clamping.ClampThis(370, ClampMode.Clamp, 0, 360));
            Assert.Equal(7, 9.Clamp(0, 7));
            Assert.Equal(1f, 1.5f.Clamp01());
            // NaN passes through Clamp unchanged instead of being pinned to a bound.
            Assert.True(float.IsNaN(Clamping.Clamp(float.NaN, 0, 1)));
            Assert.Equal(100, Clamping.Clamp0100(250));

            Assert.Equal(3.14f, Rounding.R(3.14159f, 2));
            // RIncrement rounds to the nearest step: 0.123 is 0.023 from 0.10 and 0.027 from 0.15,
            // so it becomes 0.1.
            Assert.Equal(0.1f, Rounding.RIncrement(0.123f, 0.05f));
            // Steps of 2 counted from 1: 7.3 is nearest 7.
            Assert.Equal(7f, Rounding.RIncrementFromDefault(7.3f, 2, 1));
            // 17 is 2 from 15 and 3 from 20, so the nearest multiple of 5 is 15.
            Assert.Equal(15, Rounding.RoundToNearestMultipleOf(17, 5));
            Assert.Equal("12.3k", Rounding.LargeNumberToString_3DP(12345));
            Assert.Equal("2.5m", Rounding.LargeNumberToString_3DP(2500000));
            // DoubleToInt gives 2 for 2.5: a value halfway between two integers is not rounded up
            // here.
            Assert.Equal(2, Rounding.DoubleToInt(2.5));
            // 1.2346 m is 1234.6 mm, which rounds to 1235.
            Assert.Equal(1235, Rounding.FloatMToIntMm(1.2346f));
            Assert.Equal(2.3, 2.26.R1());

            // nfmod and Mod2 keep the result non-negative: −1 mod 3 gives 2, where the C# %
            // operator gives −1.
            Assert.Equal(2f, Maths.nfmod(-1, 3));
            Assert.Equal(2f, Maths.Mod2(-1f, 3f));
            Assert.Equal(0.75f, Maths.DecayRate(2, 1));
            Assert.Equal(12, Maths.MaxArea(2, 3, 4));
            // The 3-4 right triangle has area ½ × 3 × 4 = 6.
            Assert.Equal(6f, Maths.AreaOfTriangle(Vector3.zero, new Vector3(3, 0, 0), new Vector3(0, 4, 0)), 5);
            // The standard normal density at its mean is 1/√(2π) ≈ 0.398942.
            Assert.Equal(0.398942f, Maths.NormalProbability(0, 0, 1), 5);
            Assert.Equal(9f, Maths.AsymptoticExponential(2, 0, 10, 2), 5);
            // AllEqual allows a small tolerance: values 0.004 apart count as equal, 0.006 apart do
            // not.
            Assert.True(Maths.AllEqual(new[] { 1f, 1.004f }));
            Assert.False(Maths.AllEqual(new[] { 1f, 1.006f }));
        }

        [Fact]
        public void CurvesAndPhysicalConstantsGiveTheirTextbookValues()
        {
            // TwoPoints maps x from 0..10 onto 100..200 without limits, so 2.5 gives 125; the
            // clamped form holds x = 15 at the end value 200.
            Assert.Equal(125f, Interp.TwoPoints(0, 10, 100, 200, 2.5f));
            Assert.Equal(200f, Interp.TwoPointsClamped(0, 10, 100, 200, 15));
            // The Vector2 overload takes (x, y) points, so here y falls from 200 to 100 and x = 15
            // is held at 100.
            Assert.Equal(100f, Interp.TwoPointsClamped(new Vector2(0, 200), new Vector2(10, 100), 15));

            Assert.Equal(1.75f, Adjustments.BiAM(0, 3, 1, 0.5f));
            Assert.Equal(1.75f, Adjustments.BiAM(0, 3f, 1, 0.5f), 5);
            Assert.Equal(16f, Adjustments.BiM(2, 3, 2));
            Assert.Equal(1.875f, Adjustments.BiMM(1, 2, 0.5f, 0.5f));

            Assert.Equal(9.5f, Attenuation.AttenuateBasedOnTime(10, 0.5f, 0.1f), 5);
            Assert.Equal(Mathf.Log(2) / 2, Attenuation.PositiveExponentialDecayCoefficientAssociatedWithYAtX(0.5f, -2), 5);

            // exp(-0.01 d) = 0.005 at d = 529.8; ln 5 / 100 and √(ln 50) / 100.
            Assert.Equal(529.83f, FogCalcs.FogExponentialDensityToLinearFarDistance(0.01f), 1);
            Assert.Equal(0.016094f, FogCalcs.FogLinearFarDistanceToExponentialDensity(100), 5);
            Assert.Equal(0.019779f, FogCalcs.FogLinearFarDistanceToExponentialSquaredDensity(100), 5);

            // Water boils at 373 K at one atmosphere; 41.57 mol in 1 m³ at 20 °C is 101.3 kPa.
            Assert.Equal(373.15f, EnergyConst.WaterBoilingPoint(EnergyConst.ambientPressure), 0);
            // The ambient moles per cubic metre in a volume of 1 at the ambient temperature give
            // back the ambient pressure; a volume of 0 yields 0 rather than an infinite pressure.
            Assert.Equal(EnergyConst.ambientPressure, EnergyConst.Pressure(EnergyConst.ambientMolesPerM3, 1, EnergyConst.ambientAbsTemp), 1);
            Assert.Equal(0f, EnergyConst.Pressure(1, 0, 300));
            // A 2 kg disc 1 m across is ½ m r² = 0.25 kg m²; at 100 rad/s it holds 10 kJ.
            Assert.Equal(0.25f, EnergyConst.DiskMomentOfInertia(2, 1));
            Assert.Equal(10f, EnergyConst.EnergyFromAngularSpeed(100, 2), 4);
            // AngularSpeedFromEnergy undoes EnergyFromAngularSpeed, turning 10 back into 100.
            Assert.Equal(100f, EnergyConst.AngularSpeedFromEnergy(10, 2), 3);

            // These are the exact definitions: an inch is 0.0254 m, a foot 0.3048 m and a pound
            // 0.45359237 kg.
            Assert.Equal(0.0254f, U.In2M, 6);
            Assert.Equal(0.3048f, U.Ft2M, 6);
            Assert.Equal(0.453592f, U.Lb2Kg, 5);
        }

        [Fact]
        public void GuidsAndArraysGoThroughBytesAndBack()
        {
            // Bytes 01..10 in the GUID's own order: each int takes four of them, high byte first.
            var guid = new Guid(Enumerable.Range(1, 16).Select(i => (byte)i).ToArray());
            int[] ints = guid.GuidToInts();
            Assert.Equal(new[] { 0x01020304, 0x05060708, 0x090A0B0C, 0x0D0E0F10 }, ints);
            // IntsToGuid undoes GuidToInts, both for the fixed GUID and, through the four-argument
            // overload, for a random one.
            Assert.Equal(guid, ints.IntsToGuid());
            Guid random = Guid.NewGuid();
            int[] parts = random.GuidToInts();
            Assert.Equal(random, Conversions.IntsToGuid(parts[0], parts[1], parts[2], parts[3]));
            // ConvertGuidToInt reads the first four bytes the other way round, low byte first,
            // giving 0x04030201.
            Assert.Equal(0x04030201, Conversions.ConvertGuidToInt(guid));

            var doubles = new[] { 1.5, -2.25, double.MaxValue };
            // double.MaxValue shows that the round trip through bytes keeps even extreme values
            // exactly.
            Assert.Equal(doubles, Conversions.ConvertByteArrayToDouble(Conversions.ConvertDoubleToByteArray(doubles)));
            Assert.Equal(new[] { 1f }, Conversions.ConvertByteArrayToFloats(BitConverter.GetBytes(1f)));
            // A trailing part of a number is left out.
            Assert.Equal(new[] { 1f }, Conversions.ConvertByteArrayToFloats(BitConverter.GetBytes(1f).Concat(new byte[] { 9 }).ToArray()));
            Assert.Equal(new[] { 1.5 }, Conversions.ConvertByteArrayToDouble(BitConverter.GetBytes(1.5).Concat(new byte[] { 9 }).ToArray()));
            var vectors = new[] { new Vector3(1, 2, 3), new Vector3(-4, 5, -6) };
            Assert.Equal(vectors, Conversions.FloatsToVector3(Conversions.Vector3ToFloats(vectors)));
            // The trailing 9 does not make a full triple, so only one Vector3i comes back.
            Assert.Equal(new[] { new Vector3i(1, -2, 3) }, Conversions.IntsToVector3i(Conversions.Vector3iToInts(new Vector3i(1, -2, 3)).Concat(new[] { 9 }).ToArray()));
            var quads = new[] { new Vector4(1, 2, 3, 4) };
            Assert.Equal(quads, Conversions.FloatsToVector4(Conversions.Vector4ToFloats(quads)));
            // Each element goes through the given function into a double array of the same shape;
            // the string lengths 1 to 4 fill the 2 × 2 result.
            Assert.Equal(new double[,] { { 1, 2 }, { 3, 4 } }, Conversions.ObjectArrayToDoubleArray(new[,] { { "a", "bb" }, { "ccc", "dddd" } }, s => s.Length));
            // 3725 s is 1 h 2 min 5 s; the minimal form shows 65 s with no hours part, and a
            // negative time shows as 0s.
            Assert.Equal("1h 2m 5s", Conversions.FloatToTimeString(3725));
            Assert.Equal("1m 5s", Conversions.FloatToTimeStringMinimal(65));
            Assert.Equal("0s", Conversions.FloatToTimeString(-3));

            // FNV-1a: (2166136261 xor 1) × 16777619 mod 2³² is 67918732; an empty range is the offset.
            Assert.Equal(67918732, Hashing.Hash(1));
            Assert.Equal(-311156598, Hashing.Hash(1, 2));
            Assert.Equal(Hashing.OffsetInt, Hashing.Hash(new int[0]));
            var list = Enumerable.Range(0, 10).ToList();
            Assert.Equal(Hashing.Hash(list, 7, 10), Hashing.Hash(list, 0, 3, true));
            // Bounds outside the list are cut to it, so −5..50 hashes the same ten items as 0..10.
            Assert.Equal(Hashing.Hash(list, 0, 10), Hashing.Hash(list, -5, 50));
            // The string overload hashes the characters from the start index up to the end index,
            // so "xab" from 1 to 3 matches hashing "ab".
            Assert.Equal(Hashing.Hash("ab".ToCharArray()), Hashing.Hash("xab", 1, 3));
            // Combine gives the same value whichever order its two arguments come in.
            Assert.Equal(Hashing.Combine(3u, 9u), Hashing.Combine(9u, 3u));
        }

        [Fact]
        public void TextIsTaggedBracketedColouredAndParsed()
        {
            // ExtractData finds the [key value] pair with the given key and parses the value into
            // the out parameter's type; a key that is not present returns false.
            Assert.True(Strings.ExtractData("[speed 5] [name bob]", out int speed, "speed"));
            Assert.Equal(5, speed);
            Assert.True(Strings.ExtractData("[speed 5] [name bob]", out string name, "name"));
            Assert.Equal("bob", name);
            Assert.False(Strings.ExtractData("[speed 5]", out int none, "depth"));

            // With a single out string, only the first bracketed part is returned; the curly form
            // with a string array returns every part.
            Assert.True(Strings.ContentsOfSquareBrackets("a [b] [c]", out string square));
            Assert.Equal("b", square);
            Assert.False(Strings.ContentsOfTriangleBrackets("no brackets", out _));
            Assert.True(Strings.ContentsOfCurlyBrackets("{x} and {y}", out string[] curly));
            Assert.Equal(new[] { "x", "y" }, curly);
            Assert.Equal(new[] { "one", "two" }, Strings.ContentsOfQuotes("say \"one\" then \"two\""));
            // The bracketed text and one of the spaces around it are removed, so "a (b) c" becomes
            // "a c".
            Assert.Equal("a c", Strings.RemoveContentOfBrackets("(", ")", "a (b) c"));
            Assert.True(Strings.GetBetween("key=<value>", "<", ">", out string between));
            Assert.Equal("value", between);

            // The hex form carries alpha as a fourth byte, so opaque red ends in ff.
            Assert.Equal("#ff0000ff", Strings.ColorToHex(Color.red));
            Assert.Equal("<color=#00ff00ff>go</color>", Strings.ColorThisString("go", Color.green));
            Assert.Equal("", Strings.ColorThisString("", Color.green));
            // <!x!> becomes bold red text and <<y>> italic cyan; the BlueRed form makes <<y>>
            // italic blue instead.
            Assert.Equal("<color=red><b>x</b></color> <color=cyan><i>y</i></color>", Strings.ColorStringCyanRed("<!x!> <<y>>"));
            Assert.Equal("<color=blue><i>y</i></color>", Strings.ColorStringBlueRed("<<y>>"));

            // A trailing decimal point still parses, so "3." is 3, which ClampAndReturn then holds
            // at the upper bound 2.
            Strings.StringToNumConversion three = Strings.StringToNumber("3.");
            Assert.True(three.Success);
            Assert.Equal(2f, three.ClampAndReturn(0, 2, -1));
            Assert.Equal(-1f, Strings.StringToNumber("3a").ReturnIfSuccess(-1));
            // Infinity is refused even though it names a float value.
            Assert.False(Strings.StringToNumber("Infinity").Success);
            Assert.True(Strings.StringToNumber("").Success);
            // The largest ulong parses in full, and a leading minus sign makes the parse fail.
            Assert.Equal(18446744073709551615UL, Strings.StringToULong("18446744073709551615").Number);
            Assert.False(Strings.StringToULong("-1").Success);

            byte[] bytes = { 0, 1, 254, 255 };
            // DecodeFunction turns bytes into text and EncodeFunction turns that text back into
            // the same bytes; with offset 1 and count 2 only the middle two bytes are covered.
            Assert.Equal("AAH+/w==", Strings.DecodeFunction(bytes));
            Assert.Equal(bytes, Strings.DecodeFunction(bytes).EncodeFunction());
            Assert.Equal("Af4=", Strings.DecodeFunction(bytes, 1, 2));
            Assert.Empty("".EncodeFunction());

            Assert.Equal("a, b, c", Strings.CommaSeparate(new[] { "a", "b", "c" }, s => s));
            Assert.Equal("a.b", Strings.FullStopSeparate(new[] { "a", "b" }, s => s, false));
            Assert.Equal("", Strings.CommaSeparate(new string[0], s => s));
            // Every (Clone) suffix is stripped, while RemoveCloneFromName cuts a trailing numbered
            // suffix and keeps the space before it.
            Assert.Equal("X", Strings.CleanObjectName("X(Clone)(Clone)"));
            Assert.Equal("Tank ", Strings.RemoveCloneFromName("Tank (1)"));
            // CleanString drops ! and ? while keeping the underscore, space and hyphen; the
            // numbers-only form also drops the minus sign and the letters.
            Assert.Equal("ab_c d-e", Strings.CleanString("a!b_c d-e?"));
            Assert.Equal("1.5", Strings.CleanStringNumbersOnly("-1.5kg"));
            // Backslashes become forward slashes and ? is removed.
            Assert.Equal("a/b", Strings.CleanStringDirectoryFileName("a\\b?"));
            // A trailing newline starts another line, so "a\nb\n" counts as 3 lines.
            Assert.Equal(3, Strings.CountLines("a\nb\n"));
            // The first 3 characters are kept and the given ending is appended.
            Assert.Equal("abc...", Strings.ShortenString("abcdef", 3, "..."));
            Assert.Equal("22nd", Strings.FirstSecondThirdEtc(22));
            Assert.Equal("1.50", Strings.GetStringWithPrecision(1.5f, 2));
            // A newline is put in after every 4 characters, and PrisonWall repeats its text the
            // given number of times.
            Assert.Equal("abcd\nefgh", Strings.SplitTextOverLines("abcdefgh", 4));
            Assert.Equal("xyxy", Strings.PrisonWall("xy", 2));
        }

        [Fact]
        public void FlagsTravelInTheLowBitsOfAColourChannel()
        {
            // 0.5 is 128 of 255; flag 5 in the low three bits makes 133.
            Assert.Equal(133f / 255, Colors.EncodeColourChanel(0.5f, 5), 6);
            Assert.Equal(5, Colors.DecodeFlag(Colors.EncodeColourChanel(0.5f, 5)));
            // A flag of 9 does not fit in three bits and is held at 7 rather than wrapping to 1.
            Assert.Equal(7, Colors.DecodeFlag(Colors.EncodeColourChanel(0.5f, 9)));

            // Red passes out unchanged, green carries flag 7, blue carries the flag argument 3 and
            // alpha carries 1, which moves alpha just below 1.
            Color sent = Colors.CleanUpColorBeforePassingOut(new Color(0.3f, 0.6f, 0.9f, 1f), 1f, 3);
            Assert.Equal(0.3f, sent.r);
            Assert.Equal(7, Colors.DecodeFlag(sent.g));
            Assert.Equal(3, Colors.DecodeFlag(sent.b));
            Assert.Equal(1, Colors.DecodeFlag(sent.a));
            Assert.True(sent.a < 1f);
            // The contrast colour takes 1 minus each of red, green and blue (so green 0.5 stays
            // 0.5) and sets alpha to 1.
            Assert.Equal(new Color(0.75f, 0.5f, 0, 1), Colors.ContrastColor(new Color(0.25f, 0.5f, 1, 0.3f)));

            // The jet map runs dark blue, cyan-green, yellow-green, dark red across -1..1.
            Assert.Equal(new Color(0, 0, 0.5f, 1), JetColormap.Color(-1, 1));
            // The second argument becomes alpha: 0, the middle of the range, gives the middle
            // colour with alpha 0.2.
            Assert.Equal(new Color(0.5f, 1, 0.5f, 0.2f), JetColormap.Color(0, 0.2f));
            Assert.Equal(new Color(0.5f, 0, 0, 1), JetColormap.Color(1, 1));
        }

        [Fact]
        public void VertexColoursCarryPaintDamageAndFlag()
        {
            var panel = new GameObject("panel");
            var mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.up } };
            panel.AddComponent<MeshFilter>().mesh = mesh;
            var painter = panel.AddComponent<ManipulateVertexColors>();
            painter.PaintColor = new Color(0.5f, 0.5f, 0.5f);
            painter.PaintIntensity = 0.25f;
            painter.DamageAmount = 0.5f;
            painter.Flag = 6;
            // ManipulateNow writes one colour for each vertex into the mesh held by the
            // MeshFilter, which the length check below relies on.
            painter.ManipulateNow();

            Color[] colours = panel.GetComponent<MeshFilter>().mesh.colors;
            Assert.Equal(3, colours.Length);
            // Damage 0.5 is flag 4 in green, the flag is in blue, 1 in alpha (0.25 is 64 of 255, so 65);
            // red is left alone.
            Assert.All(colours, c =>
            {
                Assert.Equal(0.5f, c.r);
                Assert.Equal(4, Colors.DecodeFlag(c.g));
                Assert.Equal(6, Colors.DecodeFlag(c.b));
                Assert.Equal(1, Colors.DecodeFlag(c.a));
                Assert.Equal(65f / 255, c.a, 6);
            });
        }
    }
}
