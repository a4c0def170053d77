/*
 * Serializable friction data: slip, speed and force values, plus force and slip coefficients that
 * default to 1.1 and 1.
 */
using System;
using UnityEngine;

namespace SeltaVel.Core.Wheels
{
    [Serializable]
    public class Friction
    {
        public float maxForce;
        public float slip;
        public float speed;
        public float force;
        public float forceCoefficient = 1.1f;
        public float slipCoefficient = 1f;
    }
}
