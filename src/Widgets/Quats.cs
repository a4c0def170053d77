/*
 * Keeps a fixed table of 24 rotations, built at static init, and converts between a rotation and
 * its table index. Each entry comes from QuaternionExtensions.LookRotation with a look direction
 * and an up direction along the axes. The 24 pairs cover each of the six axis directions as the
 * look direction with each of its four perpendicular axis directions as up, and entry 0 is the
 * identity. QuaternionToIndex matches within a tolerance and falls back to 0 with a logged error,
 * while IndexToQuaternion reads the table directly.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using UnityEngine;
namespace SeltaVel.Core.Widgets
{
    public static class Quats
    {
        /// <summary>
        /// Stored indices refer to positions in this array, so reordering or replacing entries
        /// changes which rotation any saved index stands for.
        /// </summary>
        public static Quaternion[] QUATS;
        
        static Quats() {
            QUATS = new Quaternion[24];
            QUATS[0] = Quaternion.identity;
            QUATS[1] = QuaternionExtensions.LookRotation(Vector3.right, Vector3.up);
            QUATS[2] = QuaternionExtensions.LookRotation(-Vector3.forward, Vector3.up);
            QUATS[3] = QuaternionExtensions.LookRotation(-Vector3.right, Vector3.up);
            QUATS[4] = QuaternionExtensions.LookRotation(-Vector3.up, Vector3.forward);
            QUATS[5] = QuaternionExtensions.LookRotation(-Vector3.up, Vector3.right);
            QUATS[6] = QuaternionExtensions.LookRotation(-Vector3.up, -Vector3.forward);
            QUATS[7] = QuaternionExtensions.LookRotation(-Vector3.up, -Vector3.right);
            QUATS[8] = QuaternionExtensions.LookRotation(Vector3.up, Vector3.forward);
            QUATS[9] = QuaternionExtensions.LookRotation(Vector3.up, Vector3.right);
            QUATS[10] = QuaternionExtensions.LookRotation(Vector3.up, -Vector3.forward);
            QUATS[11] = QuaternionExtensions.LookRotation(Vector3.up, -Vector3.right);
            QUATS[12] = QuaternionExtensions.LookRotation(Vector3.forward, -Vector3.up);
            QUATS[13] = QuaternionExtensions.LookRotation(Vector3.right, -Vector3.up);
            QUATS[14] = QuaternionExtensions.LookRotation(-Vector3.forward, -Vector3.up);
            QUATS[15] = QuaternionExtensions.LookRotation(-Vector3.right, -Vector3.up);
            QUATS[16] = QuaternionExtensions.LookRotation(Vector3.forward, Vector3.right);
            QUATS[17] = QuaternionExtensions.LookRotation(-Vector3.forward, Vector3.right);
            QUATS[18] = QuaternionExtensions.LookRotation(Vector3.forward, -Vector3.right);
            QUATS[19] = QuaternionExtensions.LookRotation(-Vector3.forward, -Vector3.right);
            QUATS[20] = QuaternionExtensions.LookRotation(Vector3.right, Vector3.forward);
            QUATS[21] = QuaternionExtensions.LookRotation(-Vector3.right, Vector3.forward);
            QUATS[22] = QuaternionExtensions.LookRotation(Vector3.right, -Vector3.forward);
            QUATS[23] = QuaternionExtensions.LookRotation(-Vector3.right, -Vector3.forward);
        }
        
        public static int QuaternionToIndex(Quaternion q) {
            // Quaternion.Equals compares components, so only the all-zero value, which is also a
            // default Quaternion, takes this branch and maps to identity.
            if (q.Equals(new Quaternion(0f, 0f, 0f, 0f))) {
                return 0;
            }
            else {
                for (int i = 0; i < 24; i++) {
                    // The first entry closer than 10 degrees wins, so a rotation slightly off an
                    // entry still maps to it.
                    if (Quaternion.Angle(q, Quats.QUATS[i]) < 10f) {
                        return i;
                    }
                }
                AdvLogger.LogError("Rotation not found", LogOptions._AlertDevInGame);
                // An unmatched rotation still yields 0 after logging, so callers cannot tell it
                // apart from a genuine identity.
                return 0;
            }
        }
        
        public static Quaternion IndexToQuaternion(int i) {
            // An index outside 0 to 23 throws IndexOutOfRangeException.
            return Quats.QUATS[i];
        }
    }
}
