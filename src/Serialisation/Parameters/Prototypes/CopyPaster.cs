/*
 * Provides a per-type clipboard for PrototypeSystems. Copy saves everything into bytes framed with
 * a one-byte id and remembers them under the object's runtime type. Paste reloads the bytes into
 * another object of the same type, replacing any earlier copy.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Serialisation.AsDouble;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public static class CopyPaster
    {
        private static Dictionary<Type, byte[]> D = new Dictionary<Type, byte[]>();

        public static byte[] Copy<T>(T obj) where T : PrototypeSystem
        {
            var saver = new SuperSaverBytesWithId(true);
            obj.Save(saver, SaveCriteria.CopyPastingOfEverything);

            uint cursor = 0;
            // The id is fixed at 0 and written with a one-byte width. Paste must read with the
            // same width, 1, to frame the record correctly.
            saver.Serialise(ByteStore.MegaBytes, ref cursor, 0, 1);
            var array = new byte[cursor];
            Buffer.BlockCopy(ByteStore.MegaBytes, 0, array, 0, (int) cursor);

            D[obj.GetType()] = array;
            return array;
        }

        public static bool ReadyToPaste<T>(T obj) where T : PrototypeSystem
        {
            return D.ContainsKey(obj.GetType());
        }

        public static bool ReadyToPaste(Type obj)
        {
            return D.ContainsKey(obj);
        }

        public static void Paste<T>(T obj) where T : PrototypeSystem
        {
            // Does nothing when no copy exists for this exact runtime type; derived and base types
            // do not share a clipboard slot.
            if (ReadyToPaste(obj))
            {
                var array = D[obj.GetType()];
                Paste(obj, array);
            }
        }

        public static void Paste<T>(T obj, byte[] ourBytes) where T : PrototypeSystem
        {
            var saver = new SuperSaverBytesWithId(false);
            uint cursor = 0;
            saver.Deserialise(ourBytes, ref cursor, 1);

            // Loads with the current game version, since copied bytes never come from an older
            // save.
            obj.Load(saver, SaveCriteria.CopyPastingOfEverything, Get.Game.GetAsVersionObject());
        }
    }
}
