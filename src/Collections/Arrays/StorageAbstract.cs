/*
 * Base for 3D stores: subclasses supply Write, Read, HasEntry, Clear and ClearLowestLevel on int
 * coordinates. This class adds Vector3i overloads that unpack x, y and z, a predicate test on the
 * read value, and a default RemoveAt.
 */
using SeltaVel.Core.Types;
using System;

namespace SeltaVel.Core.Collections.Arrays
{
    public abstract class StorageAbstract<T> : IStorage<T>
    {
        public abstract void Write(int x, int y, int z, T obj);

        public abstract T Read(int x, int y, int z);

        public abstract bool HasEntry(int x, int y, int z);

        public abstract void Clear();

        public abstract void ClearLowestLevel();

        public void Write(Vector3i p, T obj)
        {
            this.Write(p.x, p.y, p.z, obj);
        }

        public T Read(Vector3i p)
        {
            return this.Read(p.x, p.y, p.z);
        }

        /// <summary>
        /// A missing cell reaches fn as default(T), so the predicate must accept that value.
        /// </summary>
        public virtual bool Is(int x, int y, int z, Func<T, bool> fn)
        {
            return fn(this.Read(x, y, z));
        }

        public virtual bool Is(Vector3i p, Func<T, bool> fn)
        {
            return this.Is(p.x, p.y, p.z, fn);
        }

        /// <summary>
        /// Writing default(T) only empties a cell in stores that treat default as absent; the
        /// stores that key on presence override this.
        /// </summary>
        public virtual void RemoveAt(int x, int y, int z)
        {
            this.Write(x, y, z, default(T));
        }

        public void RemoveAt(Vector3i p)
        {
            this.RemoveAt(p.x, p.y, p.z);
        }

        public bool HasEntry(Vector3i p)
        {
            return this.HasEntry(p.x, p.y, p.z);
        }
    }
}
