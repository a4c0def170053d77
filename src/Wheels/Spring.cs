/*
 * Serializable suspension spring state: current and previous length, compression, force, velocity,
 * overflow values, and bottom-out and over-extension flags. It also holds limits defaulting to 0.3
 * length and 22000 force, plus an optional force curve.
 */
using System;
using UnityEngine;

namespace SeltaVel.Core.Wheels
{
    [Serializable]
    public class Spring
    {
        public float length;
        public float prevLength;
        public float compressionPercent;
        public float force;
        public float velocity;
        public Vector3 targetPoint;
        public float maxLength = 0.3f;
        public AnimationCurve forceCurve = null;
        public float maxForce = 22000;
        public float overflow;
        public float prevOverflow;
        public float overflowVelocity;
        public float bottomOutForce;
        public bool bottomedOut;
        public bool overExtended;
        public float wheelCount;
    }
}
