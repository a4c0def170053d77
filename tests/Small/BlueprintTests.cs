/*
 * Tests Blueprint, SubBlueprint, BlueprintBlockInfo and ForceParameters. It covers a JSON round
 * trip through Helper.Write and Helper.Convert under SmallWorld's Dir, version counting on save,
 * name cleaning, and block totals over sub-objects and sub-vehicles. One test also checks the
 * value range of an ItakuraClutter background. Blocks builds block info whose id array length is
 * the total count and whose AliveBlockCount is the alive count.
 */
using System.IO;
using System.Linq;
using SeltaVel.Core.Blueprints;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.RenderingVisualisation;
using SeltaVel.Core.Types;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Small
{
    /// <summary>
    /// Job 3: the blueprint model.
    /// </summary>
    public class BlueprintTests : SmallWorld
    {
        /// <summary>
        /// The ids are all zero; only the array length matters to the counts.
        /// </summary>
        private static BlueprintBlockInfo Blocks(int count, int alive)
        {
            return new BlueprintBlockInfo { BlockIds = new int[count], AliveBlockCount = alive };
        }

        [Fact]
        public void BlueprintSavedAfterAChangeGetsTheNextVersionAndLoadsBackFromJson()
        {
            var bp = new Blueprint();
            bp.Parameters.SetVehicleName("Sea Wolf");
            bp.BlockInfo = new BlueprintBlockInfo
            {
                BlockIds = new[] { 7, 9 },
                BLP = new[] { new Vector3i(1, 2, 3), new Vector3i(-4, 0, 5) },
                BLR = new[] { 0, 12 },
                AliveBlockCount = 2
            };
            bp.COL = new[] { new Color(1f, 0f, 0f, 1f) };
            bp.LocalRotation = Quaternion.Euler(0f, 90f, 0f);
            SubBlueprint turret = bp.AddSubObject();
            turret.SubObjectName = "Turret";
            turret.PersistentSubObjectIndex = 4;
            turret.BlockInfo = Blocks(3, 3);

            // A change followed by a save moves the version from 0 to 1 and clears DesignChanged.
            bp.Parameters.DesignHasChanged();
            bp.Parameters.NotifySaved("Sea Wolf Mk2");
            Assert.Equal(1, bp.Parameters.BlueprintVersion);
            Assert.False(bp.Parameters.DesignChanged);

            string path = Path.Combine(Dir, "Blueprints", "wolf.blueprint");
            // Writes the blueprint as JSON under the test directory, then reads it back into a new
            // object.
            Helper.Write(path, bp);
            var loaded = Helper.Convert<Blueprint>(path);

            Assert.Equal("Sea Wolf", loaded.Parameters.VehicleName);
            Assert.Equal("Sea Wolf Mk2", loaded.Parameters.GetBlueprintName());
            Assert.Equal(1, loaded.Parameters.BlueprintVersion);
            Assert.Equal(new[] { new Vector3i(1, 2, 3), new Vector3i(-4, 0, 5) }, loaded.BlockInfo.BLP);
            Assert.Equal(new[] { 0, 12 }, loaded.BlockInfo.BLR);
            Assert.Equal(new Color(1f, 0f, 0f, 1f), loaded.COL[0]);
            Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 90f, 0f), loaded.LocalRotation) < 0.01f);
            Assert.Equal(new Vector3i(6, 6, 6), loaded.Parameters.Size);
            Assert.Equal(1, loaded.SubObjectCount);
            Assert.True(loaded.GetSubObject(0).IsSubObject);
            Assert.Equal("Turret", loaded.GetSubObject(0).SubObjectName);
            Assert.Equal(4, loaded.GetSubObject(0).PersistentSubObjectIndex);
            // The main body's 2 blocks plus the turret's 3.
            Assert.Equal(5, loaded.CalculateTotalBlockCount(BlockCountType.All));
        }

        [Fact]
        public void BlockCountsTakeSubObjectsAndOneLevelOfSubVehicles()
        {
            var bp = new Blueprint();
            bp.BlockInfo = Blocks(5, 5);
            bp.AddSubObject().BlockInfo = Blocks(3, 2);
            Blueprint car = bp.AddSubVehicle();
            car.BlockInfo = Blocks(10, 7);
            car.AddSubObject().BlockInfo = Blocks(4, 1);
            // Third level: counted by neither total below.
            car.AddSubVehicle().BlockInfo = Blocks(100, 100);

            // All: 5 + 3 + 10 + 4; the sub-vehicle's own sub-vehicle is not counted.
            Assert.Equal(22, bp.CalculateTotalBlockCount(BlockCountType.All));
            // Alive only: 5 + 2 + 7 + 1.
            Assert.Equal(15, bp.CalculateTotalBlockCount(BlockCountType.AliveOnly));

            // A fresh block info reports 0 blocks.
            Assert.Equal(0, new BlueprintBlockInfo().BlockCount);
        }

        [Fact]
        public void SavingWithoutAChangeKeepsTheVersion()
        {
            var p = new ForceParameters { TopSpeed = 30, MaxAltitude = 4 };

            // Saving with no change keeps version 0 but stores the name.
            p.NotifySaved("First");
            Assert.Equal(0, p.BlueprintVersion);
            Assert.Equal("First", p.BlueprintName);

            p.DesignHasChanged();
            // DesignHasChanged zeroes the computed TopSpeed and MaxAltitude.
            Assert.Equal(0f, p.TopSpeed);
            Assert.Equal(0f, p.MaxAltitude);
            // Two saves after one change give version 1, not 2.
            p.NotifySaved("First");
            p.NotifySaved("First");
            Assert.Equal(1, p.BlueprintVersion);
        }

        [Fact]
        public void NamesAreCleanedForFilesAndTheBlueprintNameFallsBackToTheVehicleName()
        {
            var p = new ForceParameters();

            // The dots, slash and question mark are stripped.
            p.SetVehicleName("Sea.Wolf/2?");
            Assert.Equal("SeaWolf2", p.VehicleName);

            // An empty blueprint name falls back to the vehicle name.
            p.SetBlueprintName("");
            Assert.Equal("SeaWolf2", p.GetBlueprintName());

            // SetBlueprintName strips the colon but keeps the space.
            p.SetBlueprintName("Mk:3 final");
            Assert.Equal("Mk3 final", p.GetBlueprintName());

            // NotifySaved stores the name as given.
            p.NotifySaved("Mk.4");
            Assert.Equal("Mk.4", p.GetBlueprintName());
        }

        /// <summary>
        /// The vehicle's own 6 blocks, 3 alive, and a part of 10 alive make 13 alive. Clutter 4 wide
        /// and 8 high with a flat spectrum gives back the noise: pedestal + strength x [0, 1).
        /// </summary>
        [Fact]
        public void AliveCountsTakeTheVehiclesOwnAliveBlocksAndClutterNeedNotBeSquare()
        {
            var bp = new Blueprint { BlockInfo = Blocks(6, 3) };
            bp.AddSubObject().BlockInfo = Blocks(10, 10);
            Assert.Equal(13, bp.CalculateTotalBlockCount(BlockCountType.AliveOnly));

            // A 4-by-8 size; every cell must fall in 100..200, with a small tolerance either side.
            double[,] image = new ItakuraClutter { Radius = 0 }.GenerateBackground(4, 8);
            Assert.All(image.Cast<double>(), v => Assert.InRange(v, 100 - 1e-9, 200 + 1e-9));
        }
    }
}
