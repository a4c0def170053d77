/*
 * Sparse 3D storage backed by one Dictionary keyed by Vector3i, so each cell costs one hash
 * lookup; absent cells read as default(T), and HasEntry reports whether the key is present.
 */
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Collections.Arrays
{
    public class OneDDictionay<T> : StorageAbstract<T>
    {
        Dictionary<Vector3i, T> values = new Dictionary<Vector3i, T>();

        public override void Clear()
        {
            values.Clear();
        }

        public override T Read(int x, int y, int z)
        {
            values.TryGetValue(new Vector3i(x,y,z), out T ret);
            return ret;
        }

        public override void Write(int x, int y, int z, T thing)
        {
            // Writing default still creates a key, so HasEntry stays true until the cell is
            // removed or the store is cleared.
            values[new Vector3i(x, y, z)] = thing;
        }

        /// <summary>
        /// This overrides the base RemoveAt, which would write default(T) and so leave behind a key
        /// that HasEntry still reports.
        /// </summary>
        public override void RemoveAt(int x, int y, int z)
        {
            values.Remove(new Vector3i(x, y, z));
        }

        public bool ContainsKey(int x, int y, int z)
        {
            return values.ContainsKey(new Vector3i(x, y, z));
        }

        public override bool HasEntry(int x, int y, int z)
        {
            return this.ContainsKey(x, y, z);
        }

        /// <summary>
        /// There is only one level here, so this empties the whole store exactly like Clear.
        /// </summary>
        public override void ClearLowestLevel()
        {
            values.Clear();
        }
    }
}
