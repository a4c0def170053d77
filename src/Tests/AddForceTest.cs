/*
 * Compares a Rigidbody pushed with a built-in ForceMode against a second one pushed with plain
 * Force, using values scaled so that both should reach the same velocity. Each speed is written
 * into its object's name every frame.
 */
using System;
using UnityEngine;
using Random = System.Random;

namespace SeltaVel.Core.Tests
{
    public enum TestType
    {
        VelocityChange,
        Impulse,
        Newton
    }

    public class AddForceTest : MonoBehaviour
    {

        public Rigidbody builtIn;
        public Rigidbody mine;
        public TestType TestType = TestType.VelocityChange;

        /// <summary>
        /// With no drag, no gravity and equal mass of 3, only the applied forces change the
        /// velocities.
        /// </summary>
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
            if (TestType == TestType.VelocityChange)
            {
                builtIn.AddForce(Vector3.forward*10, ForceMode.VelocityChange);
                // A Force adds F·dt/m over one step. With dt = 0.02, F = 10·3/0.02 = 1500 gives
                // 1500·0.02/3 = 10, which matches the VelocityChange of 10.
                mine.AddForce(Vector3.forward*10*mine.mass/Time.fixedDeltaTime);
            }
            else if (TestType == TestType.Impulse)
            {
                builtIn.AddForce(Vector3.forward*10, ForceMode.Impulse);
                // The impulse of 10 gives 10/3 ≈ 3.33. A force of 10/dt held for one step gives
                // the same change of 10/3.
                mine.AddForce(Vector3.forward*10/Time.fixedDeltaTime, ForceMode.Force);
            }
        }

        public void FixedUpdate()
        {
            builtIn.WakeUp();
            mine.WakeUp();

            // Runs the simulation at double speed, and is set again on every step.
            Time.timeScale = 2;

            if (TestType == TestType.Newton)
            {
                // The built-in body's speed tracks Time.time directly, while the other body
                // receives 1 N each step, which is 1/3 m/s² at mass 3.
                builtIn.velocity = Vector3.forward*Time.time;
                mine.AddForce(Vector3.forward, ForceMode.Force);
            }
        }

        public void Update()
        {
            builtIn.gameObject.name = "Built In " + builtIn.velocity.magnitude;
            mine.gameObject.name = "Mine " + mine.velocity.magnitude;
        }

    }
}
