/*
 * A fixed position that is always valid; CleanUp has nothing to release, so the value survives it.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
    public class PositionReturnConstantPosition : PositionReturnAbstract
    {
        private Vector3 _p;
        public PositionReturnConstantPosition(Vector3 p)
        {
            _p = p;
        }

        public override bool Valid => true;


        public override void CleanUp()
        {
        }

        public override Vector3 Position => _p;
    }
}
