using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing.Internal;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Assets
{
    /// <summary>
    /// A fresh engine for one test: this thread is the main thread, the scene is empty, the log
    /// starts empty, the library's singletons are torn down, a coroutine runner exists, a fake game
    /// timer (Timer) is in place, and Resources reads from a new temporary folder (Dir) that is
    /// deleted afterwards. Errors the test logs must be announced with Expect.
    /// </summary>
    public abstract class AssetsWorld : TestWorld
    {
        protected AssetsWorld()
        {
            // Run first, so the engine's main-thread checks accept this test thread.
            MakeThisTheUnityMainThread();
            // Aux takes the first thread that touches it as the main thread; it must not be a
            // worker thread started by a test.
            Assert.NotNull(SeltaVel.Core.Help.Aux.Rnd);
            // Cleared before the log and singletons are reset, so nothing still queued for
            // destruction from an earlier test runs inside this one.
            FrameDriver.Reset();
            FreshLog();
            TestTearDown.PerformTeardown();
            UseFakeTimer();
            Get.IsUnitTesting = false;
            MakeTempDir("assets");
            // Must follow MakeTempDir, which sets Dir; Resources paths then resolve against this
            // test's own folder.
            Resources.Roots = new List<string> { Dir };
            // The runner reference is cleared before a new runner component is added, so the new
            // one is not rejected as a second instance.
            CoroutineRunner.i = null;
            new GameObject("coroutine runner").AddComponent<CoroutineRunner>();
        }

        public sealed override void Dispose()
        {
            FrameDriver.Reset();
            CoroutineRunner.i = null;
            // Points Resources back at the plain "Resources" root the engine uses outside these
            // tests.
            Resources.Roots = new List<string> { "Resources" };
            RestoreUnitTesting();
            DeleteTempDir();
            CheckExpectedErrors();
            AdvLogger.TearDown();
        }

        protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-5f)
        {
            // Compares by the length of the difference vector, so one tolerance covers all
            // components; F6 keeps the failure message precise enough to see small drifts.
            Assert.True((expected - actual).magnitude <= tolerance, "expected " + expected.ToString("F6") + ", got " + actual.ToString("F6"));
        }

        protected static void Near(Vector4 expected, Vector4 actual, float tolerance = 1e-5f)
        {
            Assert.True((expected - actual).magnitude <= tolerance, "expected " + expected.ToString("F6") + ", got " + actual.ToString("F6"));
        }

        protected static void RunOnWorkerThread(Action action)
        {
            // Set on the worker and read only after Join returns, so the main thread sees the
            // value the worker wrote.
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    // An exception escaping a thread's body would end the process, so it is caught
                    // here and rethrown on the calling thread, and the test fails normally.
                    action();
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            thread.Start();
            // Blocks until the action finishes, so callers can treat the call as synchronous.
            thread.Join();
            if (failure != null)
                throw new Exception("Worker thread failed", failure);
        }

        /// <summary>
        /// Writes an RGBA PNG whose pixels all have one colour (stored, uncompressed deflate).
        /// </summary>
        protected static byte[] Png(int width, int height, Color32 colour)
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                // Each scanline begins with filter type 0 (none); a 2x2 image gives 2 × (1 + 2 ×
                // 4) = 18 raw bytes.
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    raw.WriteByte(colour.r);
                    raw.WriteByte(colour.g);
                    raw.WriteByte(colour.b);
                    raw.WriteByte(colour.a);
                }
            }

            var zlib = new MemoryStream();
            // A zlib stream is this two-byte header, the deflate data and an Adler-32 checksum of
            // the uncompressed bytes.
            zlib.WriteByte(0x78);
            zlib.WriteByte(0x01);
            // The stream is left open so the checksum can still be appended after disposing
            // flushes the deflate data.
            using (var deflate = new DeflateStream(zlib, CompressionLevel.NoCompression, true))
                deflate.Write(raw.ToArray(), 0, (int)raw.Length);
            // Adler-32: a starts at 1 and b at 0, both kept modulo 65521, and they are written as
            // (b << 16) | a.
            uint a = 1, b = 0;
            foreach (byte v in raw.ToArray())
            {
                a = (a + v) % 65521;
                b = (b + a) % 65521;
            }
            WriteBigEndian(zlib, (b << 16) | a);

            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var header = new MemoryStream();
            WriteBigEndian(header, (uint)width);
            WriteBigEndian(header, (uint)height);
            // Bit depth 8, colour type 6 (RGBA), then default compression, filter and no
            // interlacing, which matches the 4 bytes per pixel written above.
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", zlib.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>
        /// A mono 16-bit PCM WAV file holding the given sample values.
        /// </summary>
        protected static byte[] Wav(int frequency, short[] samples, int channels = 1)
        {
            var m = new MemoryStream();
            var w = new BinaryWriter(m);
            w.Write(Encoding.ASCII.GetBytes("RIFF"));
            // RIFF size counts everything after this field: 4 for WAVE, 24 for the fmt chunk, 8
            // for the data header, then the sample bytes.
            w.Write(36 + samples.Length * 2);
            w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16);
            w.Write((short)1);
            w.Write((short)channels);
            w.Write(frequency);
            // Byte rate, then block align: 2 bytes per sample for each channel.
            w.Write(frequency * channels * 2);
            w.Write((short)(channels * 2));
            w.Write((short)16);
            w.Write(Encoding.ASCII.GetBytes("data"));
            w.Write(samples.Length * 2);
            foreach (short s in samples)
                w.Write(s);
            w.Flush();
            return m.ToArray();
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            // The length counts only the data, but the CRC below covers the type and the data.
            WriteBigEndian(png, (uint)data.Length);
            byte[] typeAndData = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(typeAndData, 0);
            data.CopyTo(typeAndData, 4);
            png.Write(typeAndData, 0, typeAndData.Length);
            // Bitwise CRC-32 with the reflected polynomial PNG uses, started at all ones and
            // inverted at the end.
            uint crc = 0xFFFFFFFF;
            foreach (byte v in typeAndData)
            {
                crc ^= v;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            WriteBigEndian(png, crc ^ 0xFFFFFFFF);
        }

        private static void WriteBigEndian(Stream s, uint value)
        {
            s.WriteByte((byte)(value >> 24));
            s.WriteByte((byte)(value >> 16));
            s.WriteByte((byte)(value >> 8));
            s.WriteByte((byte)value);
        }
    }
}
