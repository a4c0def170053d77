/*
 * Serializable damper data: a force value, separate unit forces for bump and rebound, and an
 * optional damping curve.
 */
using System;
using UnityEngine;

namespace SeltaVel.Core.Wheels
{
    [Serializable]
    public class Damper
    {
        public float force;
        public float unitBumpForce = 800f;
        public float unitReboundForce = 1000f;
        public AnimationCurve dampingCurve = null;
    }
}
