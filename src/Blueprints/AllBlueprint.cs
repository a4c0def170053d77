/*
 * Base for whole blueprints and their sub-parts: it holds placement, bounds, block data, version
 * text and a list of sub-objects, and each subclass decides IsSubObject.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Constants;
using SeltaVel.Core.JsonPlus;
using UnityEngine;
using Newtonsoft.Json;

namespace SeltaVel.Core.Blueprints
{
    public abstract class AllBlueprint
    {
        public string GameVersion { get; set; }
        public Guid ConstructDefinitionGuid { get; set; }
        public Vector3 LocalPosition { get; set; }
        public Quaternion LocalRotation { get; set; }
        public Vector3 MaxCords { get; set; }
        public Vector3 MinCords { get; set; }

        public BlueprintBlockInfo BlockInfo { get; set; }
        public abstract bool IsSubObject { get; }
        /// <summary>
        /// Reads the live list, so it follows AddSubObject and any direct edits to SubObjects.
        /// </summary>
        public int SubObjectCount { get { return SubObjects.Count; } }


        public List<SubBlueprint> SubObjects = new List<SubBlueprint>();


        public MiscDataSerialisation SerialisedInfo { get; set; } = new MiscDataSerialisation();

        /// <summary>
        /// Every new blueprint gets an empty BlueprintBlockInfo, identity rotation and the current
        /// Get.Game.VersionStringWithBuild.
        /// </summary>
        public AllBlueprint()
        {
            BlockInfo = new BlueprintBlockInfo();
            LocalRotation = Quaternion.identity;
            GameVersion = Get.Game.VersionStringWithBuild;
        }


        /// <summary>
        /// Appends a blank SubBlueprint and returns it so the caller can fill it in place.
        /// </summary>
        public SubBlueprint AddSubObject()
        {
            SubBlueprint sub = new SubBlueprint();
            SubObjects.Add(sub);
            return sub;
        }
    }
}
