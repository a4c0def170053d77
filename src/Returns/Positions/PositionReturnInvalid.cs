/*
 * A position return that is never valid and always reports Vector3.zero.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
    public class PositionReturnInvalid : PositionReturnAbstract
    {
        public override bool Valid => false;

        public override void CleanUp()
        {
        }

        public override Vector3 Position => Vector3.zero;
    }
}
