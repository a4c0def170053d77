/*
 * Reports a rigidbody's world centre of mass, which is not necessarily its transform position.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
    public class PositionReturnRigidbody : PositionReturnAbstract
    {
        private Rigidbody _r;


        public PositionReturnRigidbody(Rigidbody R)
        {
            _r = R;
        }

        /// <summary>
        /// Unity's overloaded inequality also treats a destroyed rigidbody as null, so Valid turns
        /// false once it is destroyed.
        /// </summary>
        public override bool Valid => _r != null;

        public override void CleanUp()
        {
            _r = null;
        }

        public override Vector3 Position => Valid ? _r.worldCenterOfMass : Vector3.zero;
    }
}
