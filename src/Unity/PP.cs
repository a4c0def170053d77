/*
 * Plain pair of positions, stored by the constructor in the given order and publicly mutable.
 */
using UnityEngine;

namespace SeltaVel.Core.Unity {
    public class PP {
        public Vector3 position1;
        public Vector3 position2;

        public PP(Vector3 position1, Vector3 position2) {
            this.position1 = position1;
            this.position2 = position2;
        }
    }
}
