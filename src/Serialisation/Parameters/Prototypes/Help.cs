/*
 * Helpers that apply save, load and sync registration to every PrototypeSystem that SetFinder
 * reports for an object. Save and load both iterate OurModuleProperties in the same order, so they
 * stay aligned over one stream. The bulk helpers frame each object's data with an 8-byte id. This
 * lets LoadAllFromBytes match records back to objects regardless of order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public static class Help
    {
        public static void SaveAll(SuperSaverBytesWithId ss, object obj, SaveCriteria criteria)
        {
            var pack = SetFinder.GetAllPackages(obj);

            foreach (var p in pack.OurModuleProperties)
                p.GetSystem(obj).Save(ss, criteria);
        }

        public static void LoadAll(SuperSaverBytesWithId ss, object obj, SaveCriteria criteria, Version version)
        {
            var pack = SetFinder.GetAllPackages(obj);

            foreach (var p in pack.OurModuleProperties)
                p.GetSystem(obj).Load(ss, criteria, version);
        }

        public static void RegisterAllWithAChangeSync(object obj, IAutoSyncProto syncer, Vector3i localPosition, ref uint offset)
        {
            var pack = SetFinder.GetAllPackages(obj);
            // Update runs before registration and advances offset, so successive calls on
            // different objects can share one running offset.
            pack.Update(obj, ref offset);

            foreach (var p in pack.OurModuleProperties)
            {
                var ps = p.GetSystem(obj);
                syncer.AddParameters(ps, localPosition);
            }
        }

        public static void RegisterAllWithAChangeSync(object obj, IAutoSyncProto syncer, ulong id, ref uint offset)
        {
            var pack = SetFinder.GetAllPackages(obj);
            pack.Update(obj, ref offset);

            foreach (var p in pack.OurModuleProperties)
            {
                var ps = p.GetSystem(obj);
                syncer.AddParameters(ps, id);
            }
        }

        /// <summary>
        /// Performs the same Update as registration, so the sync ids line up with those assigned at
        /// registration.
        /// </summary>
        public static void UnregisterAllWithAChangeSync(object obj, IAutoSyncProto syncer, ref uint offset)
        {
            var pack = SetFinder.GetAllPackages(obj);
            pack.Update(obj, ref offset);

            foreach (var p in pack.OurModuleProperties)
            {
                var ps = p.GetSystem(obj);
                syncer.RemoveParameters(ps);
            }
        }

        /// <summary>
        /// Writes one record per object into ByteStore.MegaBytes starting at cursor. Only
        /// non-default values are included. On return, cursor marks the end, and the caller copies
        /// out that many bytes.
        /// </summary>
        public static void SaveAllToString<T>(ref uint cursor, IEnumerable<T> objs, Func<T, ulong> objToId)
        {
            foreach (var obj in objs)
            {
                var blueId = objToId(obj);
                var saver = new SuperSaverBytesWithId(true);

                var pack = SetFinder.GetAllPackages(obj);

                foreach (var p in pack.OurModuleProperties)
                    p.GetSystem(obj).Save(saver, SaveCriteria.SavingOfNonDefaultValues);

                saver.Serialise(ByteStore.MegaBytes, ref cursor, blueId, 8);
            }
        }

        public static void LoadAllFromBytes<T>(IEnumerable<T> objs, Func<T, ulong> objToId, byte[] bytes, Version version)
        {
            if (bytes == null)
            {
                AdvLogger.LogError("Cannot load from bytes because it's null!", LogOptions._AlertDevInGame);
                return;
            }

            uint cursor = 0;

            // Records are read in stream order; each is matched to an object by id, not by
            // position.
            while (cursor < bytes.Length)
            {
                ulong id = 0;
                var loader = new SuperSaverBytesWithId(false);

                try
                {
                    id = loader.Deserialise(bytes, ref cursor, 8);
                }
                catch (System.Exception e)
                {
                    AdvLogger.LogException("Error de-serialising construct package data from blueprint", e, LogOptions._AlertDevAndCustomerInGame);
                    // A framing failure aborts all remaining records, because the cursor can no
                    // longer be trusted.
                    return;
                }

                // Linear search per record; records whose id matches no object are consumed and
                // skipped.
                var identifiable = objs.FirstOrDefault(o => objToId(o) == id);

                if (identifiable != null)
                {
                    var pack = SetFinder.GetAllPackages(identifiable);

                    foreach (var p in pack.OurModuleProperties)
                        p.GetSystem(identifiable).Load(loader, SaveCriteria.SavingOfNonDefaultValues, version);
                }
            }
        }
    }
}
