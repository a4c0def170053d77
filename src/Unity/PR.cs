/*
 * Holds a position and a rotation in public, mutable fields.
 */
using UnityEngine;

namespace SeltaVel.Core.Unity
{
    public class PR
    {
        public Vector3 position;
        public Quaternion rotation;

        public Vector3 PositionAtSeaLevel {
            // Only y is zeroed, so (3, 7, 5) becomes (3, 0, 5).
            get { return position - new Vector3(0, position.y, 0); }
        }
        public PR(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }
    }
}
