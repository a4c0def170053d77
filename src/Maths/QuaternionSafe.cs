/*
 * Wraps five Unity rotation operations. Each uses Unity's Quaternion API when Get.IsInGame is true
 * and otherwise the matching QuaternionExtensions method, so callers use one call shape either
 * way.
 */
using SeltaVel.Core.Constants;
using UnityEngine;

namespace SeltaVel.Core.Maths
{
    public static class QuaternionSafe
    {
        public static Quaternion Inverse(Quaternion rotation)
        {
            // Get.IsInGame is read on every call, so the path follows its current value. All five
            // methods branch the same way.
            if (Get.IsInGame) 
                return Quaternion.Inverse(rotation);
            else
            {
                return rotation.Inverse();
            }
        } 

        public static Vector3 eulerAngles(Quaternion rotation)
        {
            if (Get.IsInGame) 
                return rotation.eulerAngles;
            else
            {
                return rotation.SafeEulerAngles();
            }
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            if (Get.IsInGame)
                return Quaternion.Euler(x, y, z);
            else
            {
                return QuaternionExtensions.Euler(x, y, z);
            }
        }

        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            if (Get.IsInGame)
                return Quaternion.LookRotation(forward, up);
            else
            {
                return QuaternionExtensions.LookRotation(forward, up);
            }
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            if (Get.IsInGame)
                return Quaternion.AngleAxis(angle, axis);
            else
            {
                return QuaternionExtensions.AngleAxis(angle, axis);
            }
        }
    }
}
