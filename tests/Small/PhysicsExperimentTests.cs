using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Small
{
    /// <summary>
    /// Job 9: the physics experiment components in src/Tests on the stand-in's rigidbodies.
    /// </summary>
    public class PhysicsExperimentTests : SmallWorld
    {
        private static Rigidbody Body(string name)
        {
            return new GameObject(name).AddComponent<Rigidbody>();
        }

        /// <summary>The component goes on an inactive object so its bodies are set before Awake runs.</summary>
        private static T Experiment<T>(System.Action<T> setUp) where T : MonoBehaviour
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            T test = go.AddComponent<T>();
            setUp(test);
            go.SetActive(true);
            return test;
        }

        [Fact]
        public void ImpulseOfMassTimesTenMatchesAVelocityChangeOfTenEverySecond()
        {
            Rigidbody builtIn = Body("a"), mine = Body("b");
            Experiment<ImpulseTest>(t => { t.builtIn = builtIn; t.mine = mine; });

            Assert.Equal(3f, mine.mass);
            Assert.False(builtIn.useGravity);

            // Start pushes both once: 10 m/s.
            FrameDriver.Frames(25, 0.02f);
            Assert.Equal(10f, builtIn.velocity.z, 4);
            Assert.Equal(10f, mine.velocity.z, 4);
            Assert.Equal("Built In 10", builtIn.gameObject.name);
            Assert.Equal("Mine 10", mine.gameObject.name);

            // More than a second of fixed steps later both are pushed again: 20 m/s.
            FrameDriver.Frames(50, 0.02f);
            Assert.Equal(20f, builtIn.velocity.z, 4);
            Assert.Equal(20f, mine.velocity.z, 4);
        }

        [Fact]
        public void ForceOverOneStepMatchesAVelocityChangeAndAnImpulse()
        {
            Rigidbody builtIn = Body("a"), mine = Body("b");
            Experiment<AddForceTest>(t => { t.builtIn = builtIn; t.mine = mine; });
            FrameDriver.Frame(0.02f);
            // 10 * 3 / 0.02 = 1500 N for one 0.02 s step on 3 kg.
            Assert.Equal(10f, builtIn.velocity.z, 4);
            Assert.Equal(10f, mine.velocity.z, 3);

            FrameDriver.Reset();
            builtIn = Body("a");
            mine = Body("b");
            Experiment<AddForceTest>(t => { t.builtIn = builtIn; t.mine = mine; t.TestType = TestType.Impulse; });
            FrameDriver.Frame(0.02f);
            // An impulse of 10 on 3 kg, and 500 N for 0.02 s: 10/3 m/s each.
            Assert.Equal(10f / 3f, builtIn.velocity.z, 4);
            Assert.Equal(10f / 3f, mine.velocity.z, 4);
        }

        [Fact]
        public void NewtonTestSetsTheBuiltInSpeedToTheClockAndPushesMineAtAThirdOfThat()
        {
            Rigidbody builtIn = Body("a"), mine = Body("b");
            Experiment<AddForceTest>(t => { t.builtIn = builtIn; t.mine = mine; t.TestType = TestType.Newton; });

            FrameDriver.Frames(10, 0.02f);

            // 1 N on 3 kg from the first step on gives t/3 after t seconds of fixed steps, while
            // the built-in body is set to t itself. The test also doubles the time scale.
            Assert.Equal(2f, Time.timeScale);
            float t = builtIn.velocity.z;
            Assert.True(t > 0.2f);
            Assert.Equal(t / 3f, mine.velocity.z, 4);
        }

        [Fact]
        public void ColliderTimingTurnsEverythingOffAndBackOnAtFrames100To300()
        {
            var go = new GameObject("timing");
            go.SetActive(false);
            var timing = go.AddComponent<TestingColliderActivationTimes>();
            timing.NumberOfColliders = 20;
            go.SetActive(true);

            FrameDriver.Frame();
            BoxCollider[] boxes = go.GetComponentsInChildren<BoxCollider>(true);
            Assert.Equal(20, boxes.Length);
            Assert.All(boxes, b => Assert.Same(go.transform, b.transform.parent));

            FrameDriver.Frames(300);
            Assert.True(go.activeSelf);
            Assert.All(boxes, b => Assert.True(b.enabled && b.gameObject.activeSelf));
        }
    }
}
