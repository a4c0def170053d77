/*
 * Base for pools of plain objects. Construction registers Reset for scene changes, and TearDown
 * removes that registration. Spawn fills a new array with poolSize items, and each item is told
 * its pool and its slot. Subclasses decide in Reset what a scene change does to the items.
 */
using System;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Core.Pooling
{
    public abstract class GenericSimplePool<T> : ISimplePool where T : ISimplePooled
    {
        protected readonly PoolIndex Indexor = new PoolIndex();

        public int Index => Indexor.Index;
        public Vector3 PoolLocation { get; private set; } = new Vector3(0, 0, -1000);

        protected GenericSimplePool()
        {
            GameEvents.SceneChange.RegWithEvent(Reset);
        }

        public abstract void Reset();

        public virtual void TearDown()
        {
            GameEvents.SceneChange.UnregWithEvent(Reset);
        }

        public virtual void Spawn(int poolSize, bool active = false)
        {
            // Spawn replaces any earlier array instead of growing it.
            Indexor.PoolSize = poolSize;
            PoolArray = new T[Indexor.PoolSize];


            for (int i = 0; i < Indexor.PoolSize; i++)
            {
                PoolArray[i] = MakeOne(i);
            }
        }

        public T[] PoolArray;

        protected T MakeOne(int indexInPool)
        {
            // T needs a parameterless constructor, or Activator throws.
            T instance = (T)Activator.CreateInstance(typeof(T));
            instance.Pool = this;

            instance.IndexInPool = indexInPool;

            return instance;
        }
    }
}
