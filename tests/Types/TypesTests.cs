/*
 * Checks that the double-precision Quaterniond rotates vectors as the engine's float Quaternion
 * does, that Vector3i works as a dictionary key and subtracts component-wise, and that Vector3d
 * and Vector3i come back equal after a JSON round trip through Helper.
 */
using System.Collections.Generic;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Types;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Types
{
    public class TypesTests
    {
        [Fact]
        public void QuaterniondRotatesAsTheEngineQuaternionForTheSameEulerAngles()
        {
            var v = new Vector3(0.3f, -1.2f, 2f);
            Vector3 expected = Quaternion.Euler(30f, 50f, -70f) * v;
            Vector3d got = Quaterniond.Euler(30f, 50f, -70f) * new Vector3d(v);
            // Only four places are compared, because the engine result is computed in float.
            Assert.Equal(expected.x, got.x, 4);
            Assert.Equal(expected.y, got.y, 4);
            Assert.Equal(expected.z, got.z, 4);

            // Yaw of 90 degrees turns forward (z) onto right (x); the inverse turns it back.
            Vector3d right = Quaterniond.Euler(0f, 90f, 0f) * new Vector3d(0, 0, 1);
            Assert.Equal(1, right.x, 9);
            Vector3d back = Quaterniond.Inverse(Quaterniond.Euler(0f, 90f, 0f)) * right;
            Assert.Equal(1, back.z, 9);
        }

        [Fact]
        public void Vector3iKeysFindTheirEntries()
        {
            var grid = new Dictionary<Vector3i, string> { [new Vector3i(1, 2, 3)] = "a", [Vector3i.up] = "b" };
            Assert.Equal("a", grid[new Vector3i(1, 2, 3)]);
            Assert.Equal("b", grid[new Vector3i(0, 1, 0)]);
            Assert.False(grid.ContainsKey(new Vector3i(3, 2, 1)));
            // Subtracting up, which is (0, 1, 0), takes 1 off y only: (1, 2, 3) becomes (1, 1, 3).
            Assert.Equal(new Vector3i(1, 1, 3), new Vector3i(1, 2, 3) - Vector3i.up);
        }

        public class Holder
        {
            public Vector3d Position;
            public Vector3i[] Blocks;
        }

        [Fact]
        public void Vector3dAndVector3iSurviveTheJsonRoundTrip()
        {
            // 1e7 + 0.125 needs a double: at 1e7 a float's spacing is 1, so the 0.125 would be
            // lost if any step went through float.
            var holder = new Holder { Position = new Vector3d(1.5, -2.25, 1e7 + 0.125), Blocks = new[] { new Vector3i(4, -5, 6) } };
            string json = Helper.Write(holder);
            // A Vector3i is written with a lowercase field name, x.
            Assert.Contains("\"x\": 4", json);
            Holder back = Helper.ConvertJsonText<Holder>(json);
            Assert.Equal(holder.Position, back.Position);
            Assert.Equal(holder.Blocks, back.Blocks);
        }
    }
}
