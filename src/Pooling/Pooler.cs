/*
 * Keeps one Unity pool component per type, created on first request under a shared POOLS object
 * and named after its type. On a network, creation also allocates a NetworkView ID and sends an
 * RPC, so other peers run NetworkedPoolMaker with the type name and that ID and find or build the
 * same pool. A static reset hook tears down every pool and empties the registry, so the next
 * request builds fresh ones.
 */
using SeltaVel.Core.Constants;
using UnityEngine;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Logger;
using System;

namespace SeltaVel.Core.Pooling
{
    public static class Pooler
    {
        static DictionaryOfTypedTypes<IPool> _pools = new DictionaryOfTypedTypes<IPool>();

        public static T GetPool<T>() where T : Component, IPool
        {
            T pool = _pools.Get<T>();

            if (pool == null)
            {
                // Disconnected play needs no view ID; every other network type takes the networked
                // path.
                if (Net.NetworkType == NetworkType.Disconnected)
                {
                    pool = UnnetworkedPoolGeneration<T>();
                }
                else
                {
                    pool = NetworkPoolGeneration<T>();
                }
            }

            return pool;
        }

        /// <summary>
        /// Unlike GetPool, this never creates a pool; when none exists it returns false and pool is
        /// null.
        /// </summary>
        public static bool GetPoolOnlyIfExists<T>(out T pool) where T : Component, IPool
        {
            pool = _pools.Get<T>();

            return pool != null;
        }
        static Pooler()
        {
            TestTearDown.RegisterForStaticReset(TeardownPhase.SecondLast, TearDown);
        }

        private static void TearDown()
        {
            foreach (IPool i in _pools.Values)
            {
                i.TearDown();
            }

            _pools.Clear();
        }

        private static T UnnetworkedPoolGeneration<T>() where T : Component, IPool
        {
            // A new empty GameObject carries the pool. Registering it before parenting means a
            // second request already finds it.
            T pool = new GameObject().AddComponent<T>();

            _pools.Add(pool);

            pool.transform.parent = PoolRoot();
            pool.gameObject.name = typeof(T).Name;

            return pool;
        }

        private static Transform PoolRoot()
        {
            // Reuses the first object named POOLS in the scene, or makes one if there is none, so
            // all pools share one parent.
            return (GameObject.Find("POOLS") ?? new GameObject("POOLS")).transform;
        }

        private static T NetworkPoolGeneration<T>() where T : Component, IPool
        {
            T pool = UnnetworkedPoolGeneration<T>();

            NetworkView nv = pool.GetComponent<NetworkView>();

            // A pool without a NetworkView is created locally only, with no ID and no message
            // sent.
            if (nv != null)
            {
                NetworkViewID nvid = Network.AllocateViewID();
                nv.viewID = nvid;

                Type t = typeof(T);

                // The type is sent as its ToString text, and the receiver has to find that text in
                // its name-to-type table.
                InstantComs.GetSingleton().SendRpc(new RpcRequest(
                    (NetworkView n) => CoreRpcs.MakePool(n, t.ToString(), nvid)));
            }

            return pool;
        }

        public static void NetworkedPoolMaker(string componentName, NetworkViewID nvid)
        {
            Type type = null;
            // TryGetValue leaves type null for an unknown name, which leads to the final warning.
            Get.ClassTypes.AllTypes.TryGetValue(componentName, out type);

            if (type != null)
            {
                IPool existingPool = _pools.Get(type);

                // A pool this peer already made keeps its object and only takes the sender's view
                // ID.
                if (existingPool != null)
                {
                    NetworkView n = (existingPool as Component).GetComponent<NetworkView>();

                    if (n != null)
                    {
                        n.viewID = nvid;
                    }
                    else
                    {
                        AdvLogger.LogWarning("Found pool of type " + componentName + " due to network request but it does not have a NetworkView");
                    }
                }
                else
                {
                    // AddComponent with a runtime type builds the pool the same way the generic
                    // path does, registered under that type.
                    Component comp = new GameObject().AddComponent(type);
                    _pools.Add(type, comp as IPool);

                    comp.transform.parent = PoolRoot();
                    comp.gameObject.name = componentName;

                    NetworkView n = comp.GetComponent<NetworkView>();

                    if (n != null)
                    {
                        n.viewID = nvid;
                    }
                    else
                    {
                        AdvLogger.LogWarning("Made pool of type " + componentName + " due to network request but it does not have a NetworkView");
                    }
                }
            }
            else
            {
                AdvLogger.LogWarning("We failed to make a type using string " + componentName);
            }
        }
    }
}
