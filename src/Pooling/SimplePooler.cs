/*
 * Keeps one instance of each ISimplePool type, created with its parameterless constructor on the
 * first GetPool call and reused afterwards. A static reset hook in phase Zero tears down each pool
 * and empties the registry.
 */
using SeltaVel.Core.Collections;
using System;

namespace SeltaVel.Core.Pooling
{
    public static class SimplePooler
    {
        static SimplePooler()
        {
            TestTearDown.RegisterForStaticReset(TeardownPhase.Zero, TearDown);
        }

        private static void TearDown()
        {
            foreach (ISimplePool i in _pools.Values)
            {
                i.TearDown();
            }

            _pools.Clear();
        }

        static DictionaryOfTypedTypes<ISimplePool> _pools = new DictionaryOfTypedTypes<ISimplePool>();

        public static T GetPool<T>() where T : ISimplePool
        {
            T pool = _pools.Get<T>();

            if (pool == null)
            {
                pool = UnnetworkedPoolGeneration<T>();
            }

            return pool;
        }

        /// <summary>
        /// Never creates a pool; returns false when no pool of T exists yet.
        /// </summary>
        public static bool GetPoolOnlyIfExists<T>(out T pool) where T : ISimplePool
        {
            pool = _pools.Get<T>();

            return pool != null;
        }

        private static T UnnetworkedPoolGeneration<T>() where T : ISimplePool
        {
            // Throws if T lacks a public parameterless constructor.
            T pool = Activator.CreateInstance<T>();

            _pools.Add(pool);

            return pool;
        }

    }
}
