/*
 * Top-level blueprint holding colours, ForceParameters and nested sub-vehicle blueprints, which
 * can total the blocks over itself and its parts.
 */
using System.Collections.Generic;
using SeltaVel.Core.Enumerations;
using UnityEngine;

namespace SeltaVel.Core.Blueprints
{
    public class Blueprint : AllBlueprint
    {
        public Color[] COL;
        public ForceParameters Parameters { get; set; }
        public List<Blueprint> SubVehicles = new List<Blueprint>();
        public int SubVehicleCount { get { return SubVehicles.Count; } }
        public override bool IsSubObject { get { return false; } }

        public Blueprint()
        {
            Parameters = new ForceParameters();
        }

        /// <summary>
        /// Appends an empty Blueprint, which gets its own ForceParameters from its constructor, and
        /// returns it for the caller to fill.
        /// </summary>
        public Blueprint AddSubVehicle()
        {
            Blueprint vehicle = new Blueprint();
            SubVehicles.Add(vehicle);
            return vehicle;
        }


        /// <summary>
        /// Indexes SubObjects directly, so an index outside 0 to SubObjectCount - 1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public SubBlueprint GetSubObject(int i)
        {
            return SubObjects[i];
        }

        /// <summary>
        /// Sums AliveBlockCount when type is AliveOnly and BlockCount otherwise, over this
        /// blueprint, its sub-objects, each sub-vehicle and that sub-vehicle's sub-objects; a
        /// sub-vehicle's own SubVehicles are not visited. Example: self 10, sub-objects 5 and 3,
        /// and one sub-vehicle of 4 with one sub-object of 2 gives 24.
        /// </summary>
        public int CalculateTotalBlockCount(BlockCountType type)
        {
            //self
            int count = type == BlockCountType.AliveOnly ? BlockInfo.AliveBlockCount : BlockInfo.BlockCount;

            //my subparts
            for (int subPart = 0; subPart < SubObjectCount; subPart++)
            {
                count += type == BlockCountType.AliveOnly ? SubObjects[subPart].BlockInfo.AliveBlockCount : SubObjects[subPart].BlockInfo.BlockCount;
            }

            //subvehicles
            for (int subVehicle = 0; subVehicle < SubVehicleCount; subVehicle++)
            {
                count += type == BlockCountType.AliveOnly ? SubVehicles[subVehicle].BlockInfo.AliveBlockCount : SubVehicles[subVehicle].BlockInfo.BlockCount;

                for (int subPart = 0; subPart < SubVehicles[subVehicle].SubObjectCount; subPart++)
                {
                    count += type == BlockCountType.AliveOnly ? SubVehicles[subVehicle].SubObjects[subPart].BlockInfo.AliveBlockCount : SubVehicles[subVehicle].SubObjects[subPart].BlockInfo.BlockCount;

                }
            }

            return count;
        }
    }
}
