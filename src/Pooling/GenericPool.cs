using System.Collections;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Core.Pooling
{
    /// <summary>
    /// Component pool that instantiates prefab copies at an out-of-the-way location, parented under
    /// the pool and inactive by default.
    /// </summary>
    public abstract class GenericPool<T> : MonoBehaviour, IPool where T : MonoBehaviour, IPooled
    {
        protected PoolIndex Indexor  = new PoolIndex();
        protected int       NumberSpawned = 0;
        public int Index => Indexor.Index;

        /// <summary>
        /// Counts objects made so far, so it grows while a spawn is still in progress.
        /// </summary>
        public int PoolSize  => NumberSpawned;
        public Transform PoolTransform { get; private set; }
        public Vector3 PoolLocation { get; private set; }

        #region Unity Stuff

        public virtual void Awake()
        {
            PoolTransform = transform;
            GameEvents.SceneChange.RegWithEvent(Reset);

            //Down a lot so that a little jetting doesn't punch our manoeuvre motors through the floor. This will get flung too
            //far away to cause GPU thrash
            PoolLocation = new Vector3(0,-1000,0);
        }

        public virtual void TearDown()
        {
            GameEvents.SceneChange.UnregWithEvent(Reset);
        }

        public virtual void OnDestroy()
        {
            GameEvents.SceneChange.UnregWithEvent(Reset);
        }

        #endregion

        public abstract void Reset();

        public void Spawn(int poolSize, GameObject prefab, bool active = false)
        {
            CoroutineLaunch.StartThisCoroutine(_Spawn(poolSize, prefab, active));
        }

        /// <summary>
        /// Grows the array to the old size plus the requested size, keeping the earlier objects,
        /// and fills only the new slots with fresh objects.
        /// </summary>
        private IEnumerator _Spawn(int poolSize, GameObject prefab, bool active = false)
        {
            var newPoolSize = Indexor.PoolSize + poolSize;
            System.Array.Resize(ref PoolArray, newPoolSize);

            for (var i = Indexor.PoolSize; i < newPoolSize; i++)
            {
                NumberSpawned++;
                PoolArray[i] = MakeOne(prefab, i, active);
                Indexor.PoolSize = NumberSpawned;

                // Yields a frame after slots 0, 10, 20 and so on, spreading the instantiation cost
                // across frames.
                if (i % 10 == 0)
                    yield return null;
            }

            // Runs only once every slot has been filled, several frames after Spawn returns.
            PoolBuild();
        }

        protected virtual void PoolBuild() { }

        public T[] PoolArray;

        protected T MakeOne(GameObject prefab, int indexInPool, bool active)
        {
            var copy = Object.Instantiate(prefab, PoolLocation, Quaternion.identity);

            copy.transform.parent = PoolTransform;

            // Reuses T if the prefab already has it. Otherwise T is added to the copy.
            var instance = copy.EnsureComponent<T>();
            instance.Pool = this;

            instance.IndexInPool = indexInPool;

            instance.gameObject.SetActive(active);

            return instance;
        }
    }
}
