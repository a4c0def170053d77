/*
 * 2D counterpart of StorageAbstract: subclasses supply the int-coordinate members, and this class
 * adds Vector2i overloads of Read and Write, a non-virtual predicate test Is, and a RemoveAt that
 * writes default(T) unless it is overridden.
 */
using SeltaVel.Core.Types;
using UnityEngine;
using System;

namespace SeltaVel.Core.Collections.Arrays
{
    public abstract class StorageAbstractTwoD<T> : IStorageTwoD<T>
    {
        public abstract void Write(int x, int y, T obj);

        public abstract T Read(int x, int y);

        public abstract bool TryRead(int x, int y, out T readValue);

        public abstract bool HasEntry(int x, int y);

        public abstract void Clear();

        public void Write(Vector2i p, T obj)
        {
            this.Write(p.x, p.y, obj);
        }

        public T Read(Vector2i p)
        {
            return this.Read(p.x, p.y);
        }

        /// <summary>
        /// A missing cell reaches fn as default(T).
        /// </summary>
        public bool Is(int x, int y, Func<T, bool> fn)
        {
            return fn(this.Read(x, y));
        }

        public virtual void RemoveAt(int x, int y)
        {
            this.Write(x, y, default(T));
        }
    }
}
