/*
 * Spawns NumberOfColliders child objects, each with a BoxCollider. At frames 100, 200 and 300 it
 * times one way of switching them all off: deactivating the parent, disabling each collider, or
 * deactivating each GameObject. It logs the time in milliseconds and restores everything after
 * each test.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Logger;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SeltaVel.Core.Tests
{
    public class TestingColliderActivationTimes : MonoBehaviour
    {
        int count = 0;


        /// <summary>
        /// Public, so the count can be set in the Inspector before Start spawns the colliders.
        /// </summary>
        public int NumberOfColliders = 100000;

        List<Collider> colliders = new List<Collider>();

        // Use this for initialization
        void Start()
        {
            Spawn();
        }

        // Update is called once per frame
        void Update()
        {

            // Counts Update calls, which drives the three tests at fixed frames.
            count++;

            if (count == 100)
            {
                DeactivateParent();

                // Reactivation happens in the same Update call. Without it, the inactive object
                // would stop receiving Update and the later tests would never run.
                Reactivate();
            }


            if (count == 200)
            {
                Disable();

                Reactivate();
            }
            if (count == 300)
            {
                Deactivate();

                Reactivate();
            }
        }



        void Spawn()
        {
            for (int i = 0; i < NumberOfColliders; i++)
            {
                // Each collider gets its own GameObject, parented here so that deactivating the
                // parent covers all of them.
                BoxCollider box = new GameObject().AddComponent<BoxCollider>();
                colliders.Add(box);
                box.transform.parent = transform;



            }

        }

        void Reactivate()
        {
            foreach (var item in colliders)
            {
                item.enabled = true;
                item.gameObject.SetActive(true);
            }

            // Needed after DeactivateParent, which leaves this object inactive.
            gameObject.SetActive(true);
        }

        void DeactivateParent()
        {
            float time = Time.realtimeSinceStartup;

            gameObject.SetActive(false);

            // realtimeSinceStartup is in seconds, so the difference is multiplied by 1000 for the
            // millisecond log.
            float deltaTime = Time.realtimeSinceStartup - time;

            AdvLogger.LogInfo("Deactivate Parent Took " + deltaTime*1000 + "ms", LogOptions.OnlyInDeveloperLog);
        }

        void Disable()
        {

            float time = Time.realtimeSinceStartup;
            {
                foreach (var item in colliders)
                {
                    item.enabled = false;
                }
            }
            float deltaTime = Time.realtimeSinceStartup - time;
            AdvLogger.LogInfo("Disable Each Collider Took " + deltaTime * 1000 + "ms", LogOptions.OnlyInDeveloperLog);

        }

        void Deactivate()
        {

            float time = Time.realtimeSinceStartup;
            {
                foreach (var item in colliders)
                {
                    item.gameObject.SetActive(false);
                }
            }
            float deltaTime = Time.realtimeSinceStartup - time;
            AdvLogger.LogInfo("Deactivate Each GameObject Took " + deltaTime * 1000 + "ms", LogOptions.OnlyInDeveloperLog);


        }
    }
}
