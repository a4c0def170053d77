/*
 * Holds a list of distinct objects and answers position queries through the fnGetPosition callback
 * supplied at construction. The constructor registers ResetObjectStorage with
 * GameEvents.SceneChange so the list is emptied when that event fires, and TearDown clears the
 * list and unregisters it. Every query skips null entries. The spatial queries compare squared
 * distances, except DensityMetric, whose weighting needs the real distance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Collections
{
    /// <summary>
    /// Beta feature. Please don't use yet
    /// </summary>
    public class ObjectStorage<T> where T : class
    {
        public List<T> Objects { get; set; }
        public Func<T, Vector3> fnGetPosition;

        public int Count => Objects.Count;

        public ObjectStorage(Func<T, Vector3> fnGetPosition)
        {
            this.fnGetPosition = fnGetPosition;
            Objects = new List<T>();

            GameEvents.SceneChange.RegWithEvent(ResetObjectStorage, false);
        }

        public void TearDown()
        {
            fnGetPosition = null;
            ResetObjectStorage();

            GameEvents.SceneChange.UnregWithEvent(ResetObjectStorage);
        }

        public void ResetObjectStorage()
        {
            Objects.Clear();
        }

        public void Add(T newObject)
        {
            // List.Contains is a linear scan, so Add costs O(n); a duplicate is logged and not
            // added.
            if (!Objects.Contains(newObject))
                Objects.Add(newObject);
            else
                AdvLogger.LogError($"{newObject} Already in store", LogOptions._AlertDevInGame);
        }

        public void Remove(T oldObject)
        {
            if (Objects.Contains(oldObject))
                Objects.Remove(oldObject);
        }

        /// <summary>
        /// Keeps only the objects that fulfil condition: Ok
        /// </summary>
        public void CleanUp(Func<T, bool> fnOk)
        {
            // This builds a new list and replaces Objects, so a reference to the old list taken
            // earlier no longer reflects the store.
            Objects = (from a in Objects where fnOk.Invoke(a) select a).ToList();
        }

        public T GetClosest(Vector3 gp)
        {
            var f = 0f;
            var shortest = float.PositiveInfinity;
            T closest = default;

            // Strict < keeps the earlier of two equally close objects, and with no non-null
            // objects the result is null.
            foreach (var o in Objects.Where(t => t != null))
            {
                f = (fnGetPosition(o) - gp).sqrMagnitude;

                if (f < shortest)
                {
                    shortest = f;
                    closest = o;
                }
            }

            return closest;
        }


        public List<T> GetAll(Func<T, bool> fnSelect)
        {
            var bids = new List<T>();

            // Nulls are filtered out before fnSelect runs, so the selector never sees null.
            foreach (var O in Objects.Where(O => O != null && fnSelect(O)))
            {
                bids.Add(O);
            }

            return bids;
        }

        public List<T> GetAllNearby(Vector3 pos, float range, Func<T, bool> fnSelect)
        {
            var sqm = 0f;
            // Comparing against range squared excludes objects exactly at range: range 2 and
            // distance 2 give 4 < 4, which is false.
            var rangeSqr = range * range;

            var bids = new List<T>();

            foreach (var O in Objects.Where(O => O != null && fnSelect(O)))
            {
                sqm = Vector3.SqrMagnitude(pos - fnGetPosition(O));

                if (sqm < rangeSqr)
                {
                    bids.Add(O);
                }
            }

            return bids;
        }


        /// <summary>
        /// Works out how many things to select within a radius. Metric scales with selected things and their proximal distance 
        /// </summary>
        /// <param name="maxRange">range beyond which things don't contribute</param>
        public float DensityMetric(Vector3 pos, float maxRange, Func<T, bool> fnSelect)
        {
            var distance = 0f;
            var density = 0f;

            foreach (var Object in Objects)
            {
                if (Object != null && fnSelect(Object))
                {
                    distance = Vector3.Distance(pos, fnGetPosition(Object));
                    // Example: maxRange 10 with selected objects at distances 0, 5 and 12 gives 1
                    // + 0.5 + 0 = 1.5.
                    density += Mathf.Max(0, maxRange - distance) / maxRange;
                    // equals 0 when its as far or further than maxRange, adds one at the position of pos
                }
            }

            return density;
        }
    }
}
