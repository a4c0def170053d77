/*
 * Holds global physics tuning values as mutable static fields, which any caller can change at
 * runtime. It also has one helper that turns an angular rate into a pair of opposing forces on a
 * Rigidbody.
 */
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Units;
using UnityEngine;
using Time = SeltaVel.Core.Units.Time;

namespace SeltaVel.Core.Help
{
    public static class PhysicsConstants
    {
        public static float UniversalForceScaleFactor = 0.001f;
        public static float DebrisDragPerKilo = 0.00001f;
        public static float DebrisAngularDragPerKilo = 0.001f;
        public static float WaterDensity = 1000f;
        public static float AirDensityWaterLevel = 1.275f;
        public static float ExplosionDamageToForceFactor = 0.5f;

        /// <summary>
        /// Builds a unit axis perpendicular to rotationAxis and computes torque as moment × rate ÷
        /// time. It then applies equal and opposite forces at point ± axis, so the net force is
        /// zero. With a unit rotationAxis, each force is half the torque acting on a one-unit
        /// lever, so the couple adds up to the full torque.
        /// </summary>
        public static void AddTorqueAtPosition(Rigidbody RB, Vector3 point, Vector3 rotationAxis, AngularRate angularRate, MomentOfInertia moment, Time time)
        {
            // vectors lie on a plane perpendicular to torque launch axis, stuck together
            Vector3 axis = new Vector3();
            Vector3 secondAxis = rotationAxis;

            // A start vector parallel to rotationAxis would leave no perpendicular part, so x is
            // replaced by y when rotationAxis is exactly x.
            if (secondAxis != new Vector3(1f, 0f, 0f))
            {
                axis = new Vector3(1f, 0f, 0f);
                Vector3.OrthoNormalize(ref secondAxis, ref axis);
            }
            else
            {
                axis = new Vector3(0f, 1f, 0f);
                Vector3.OrthoNormalize(ref secondAxis, ref axis);
            }

            var angMom = moment*angularRate;
            var torque = angMom/time;

            Vector3 forceAxis = Vector3.Cross(rotationAxis*0.5f, axis);
            
            RB.AddForceAtPosition(forceAxis * (float)torque.NewtonMetres, point + axis);
            RB.AddForceAtPosition(-forceAxis * (float)torque.NewtonMetres, point - axis);
        }
    }
}
