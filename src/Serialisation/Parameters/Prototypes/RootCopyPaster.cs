/*
 * Copies and pastes the state held in an object's PrototypeSystem properties as bytes, keyed by
 * the object's runtime type. Serialize gets the object's PrototypeSystem properties from
 * SetFinder, saves each system into one SuperSaverBytesWithId and turns that into a byte array.
 * Deserialize reads the bytes back into a saver and has each system load from it. Copy keeps one
 * array per runtime type in a static dictionary, and Paste hands that array to Deserialize for any
 * object of the same type, so a paste needs an earlier Copy of that exact type, and a later Copy
 * replaces it.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Serialisation.AsDouble;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public static class RootCopyPaster
    {
        /// <summary>
        /// A null obj gives null. Every system writes into the same saver with the given criteria,
        /// so the result holds all of them.
        /// </summary>
        public static byte[] Serialize<T>(T obj, SaveCriteria criteria = SaveCriteria.CopyPastingOfEverything)
        {
            if (obj != null)
            {
                SuperSaverBytesWithId superSaverBytesWithId = new SuperSaverBytesWithId(true);
                ProtoSystemStub allPackages = SetFinder.GetAllPackages(obj);
                foreach (Prop current in allPackages.OurModuleProperties)
                {
                    PrototypeSystem system = current.GetSystem(obj);
                    system.Save(superSaverBytesWithId, criteria);
                }
                uint cursor = 0U;
                // Writes into the shared ByteStore.MegaBytes buffer and then copies out only the bytes
                // used, up to the cursor; the result has to be copied before the buffer is reused.
                superSaverBytesWithId.Serialise(ByteStore.MegaBytes, ref cursor, 0uL, 1);
                byte[] array = new byte[cursor];
                Buffer.BlockCopy(ByteStore.MegaBytes, 0, array, 0, (int)cursor);
                return array;
            }
            return null;
        }

        /// <summary>
        /// False only when Serialize returns null, that is for a null obj. The bytes are filed
        /// under obj.GetType(), not typeof(T), so a derived object is filed under its own type.
        /// </summary>
        public static bool Copy<T>(T obj)
        {
            byte[] array = RootCopyPaster.Serialize<T>(obj, SaveCriteria.CopyPastingOfEverything);
            bool result;
            if (array == null)
            {
                result = false;
            }
            else
            {
                RootCopyPaster.copiedBytesByType[obj.GetType()] = array;
                result = true;
            }
            return result;
        }

        public static bool ReadyToPaste<T>(T obj)
        {
            if (obj == null)
            {
                return false;
            }
            return RootCopyPaster.copiedBytesByType.ContainsKey(obj.GetType());
        }

        /// <summary>
        /// Matches the exact type only; a base or derived type of the copied object gives false.
        /// </summary>
        public static bool ReadyToPaste(Type objType)
        {
            return RootCopyPaster.copiedBytesByType.ContainsKey(objType);
        }

        /// <summary>
        /// obj must not be null, since SetFinder calls GetType on it. Each system loads with the
        /// game's current version object.
        /// </summary>
        public static void Deserialize<T>(T obj, byte[] data, SaveCriteria criteria = SaveCriteria.CopyPastingOfEverything)
        {
            SuperSaverBytesWithId superSaverBytesWithId = new SuperSaverBytesWithId(false);
            uint cursor = 0U;
            superSaverBytesWithId.Deserialise(data, ref cursor, 1);
            ProtoSystemStub allPackages = SetFinder.GetAllPackages(obj);
            foreach (Prop current in allPackages.OurModuleProperties)
            {
                PrototypeSystem system = current.GetSystem(obj);
                system.Load(superSaverBytesWithId, criteria, Get.Game.GetAsVersionObject());
            }
        }

        /// <summary>
        /// False when obj is null or nothing was copied for its runtime type. The stored array is
        /// kept after the paste, so one Copy can be pasted many times.
        /// </summary>
        public static bool Paste<T>(T obj)
        {
            bool result;
            if (RootCopyPaster.ReadyToPaste<T>(obj))
            {
                RootCopyPaster.Deserialize<T>(obj, RootCopyPaster.copiedBytesByType[obj.GetType()], SaveCriteria.CopyPastingOfEverything);
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// One entry per runtime type, filled by Copy and never removed here.
        /// </summary>
        private static Dictionary<Type, byte[]> copiedBytesByType = new Dictionary<Type, byte[]>();
    }
}
