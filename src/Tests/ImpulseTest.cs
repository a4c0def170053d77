/*
 * Every second of fixed time, both bodies gain the same speed: one through a VelocityChange of 10
 * and the other through an Impulse of mass·10 = 30, which at mass 3 is also 10.
 */
using System;
using UnityEngine;
using Random = System.Random;

namespace SeltaVel.Core.Tests
{
    public class ImpulseTest : MonoBehaviour
    {

        public Rigidbody builtIn;
        public Rigidbody mine;


        public void Awake()
        {
            builtIn.drag = 0;
            mine.drag = 0;
            builtIn.useGravity = false;
            mine.useGravity = false;

            builtIn.mass = 3;
            mine.mass = 3;

        }

        public void Start()
        {
            SpeedUp();
        }

        public void SpeedUp()
        {

            // The impulse divided by the mass gives the velocity change, so scaling by the mass
            // makes it equal 10.
            float mine_speedup = mine.mass * 10f;
            builtIn.AddForce(Vector3.forward * 10, ForceMode.VelocityChange);
            mine.AddForce(Vector3.forward * mine_speedup, ForceMode.Impulse);
        }

        private float _timer = 0;


        public void FixedUpdate()
        {
            _timer += Time.fixedDeltaTime;

            if (_timer > 1)
            {
                // Subtracting 1 instead of resetting keeps the overshoot, so the pushes stay one
                // second apart on average.
                _timer -= 1;
                SpeedUp();
            }
        }

        public void Update()
        {
            builtIn.gameObject.name = "Built In " + builtIn.velocity.magnitude;
            mine.gameObject.name = "Mine " + mine.velocity.magnitude;
        }
        


    }
}
