/*
 * Serializable wheel state and settings: defaults for size and mass, rotation, camber and steering
 * angles, and world pose with its direction vectors. It also holds velocities and acceleration,
 * tire load, motor and brake torque, and links to the visual and non-rotating objects.
 */
using System;
using UnityEngine;

namespace SeltaVel.Core.Wheels
{
    [Serializable]
    public class Wheel
    {
        public float rpm;
        public float mass = 25f;
        public float rimOffset = 0f;
        public float tireRadius = 0.4f;
        public float width = 0.25f;
        public float camberAngle;
        public float angularVelocity;
        public float freeRollingAngularVelocity;
        public float residualAngularVelocity;
        public float steerAngle;
        public float rotationAngle;
        public GameObject visual;
        public GameObject nonRotating;
        /// <summary>
        /// Stays null until it is assigned or built by GenerateCamberCurve.
        /// </summary>
        public AnimationCurve camberCurve = null;

        public Vector3 prevWorldPosition;
        public Vector3 worldPosition;
        public Vector3 prevGroundPoint;
        public Quaternion worldRotation;

        public Vector3 up;
        public Vector3 inside;
        public Vector3 forward;
        public Vector3 right;

        public Vector3 velocity;
        public Vector3 prevVelocity;
        public Vector3 acceleration;

        public float tireLoad;
        public float motorTorque;
        public float brakeTorque;
        public Vector3 nonRotatingPostionOffset;

        /// <summary>
        /// Builds a two-key curve mapping time 0 to camberAtBottom and time 1 to camberAtTop,
        /// replacing any existing camberCurve. For example, -2 and 3 give -2 at time 0 and 3 at
        /// time 1.
        /// </summary>
        public void GenerateCamberCurve(float camberAtBottom, float camberAtTop)
        {
            AnimationCurve curve = new AnimationCurve();
            curve.AddKey(0, camberAtBottom);
            curve.AddKey(1, camberAtTop);
            camberCurve = curve;
        }
    }
}
