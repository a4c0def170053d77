/*
 * Builds a position return from a position delegate and an optional validity delegate, both called
 * on every read.
 */
using System;
using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
    public class PositionReturnLambda : PositionReturnAbstract
    {
        private Func<Vector3> _fnPos;
        private Func<bool> _fnValid;

        public PositionReturnLambda(Func<Vector3> fnPos, Func<bool> fnValid)
        {
            _fnPos = fnPos;
            _fnValid = fnValid;
        }

        public PositionReturnLambda(Func<Vector3> fnPos)
        {
            _fnPos = fnPos;
            // With no validity delegate, the return stays valid until CleanUp.
            _fnValid = () => true;
        }

        /// <summary>
        /// CleanUp nulls the delegates, so the null check makes Valid false instead of calling a
        /// missing delegate.
        /// </summary>
        public override bool Valid => _fnValid != null && _fnValid();

        public override void CleanUp()
        {
            _fnPos = null;
            _fnValid = null;
        }

        public override Vector3 Position => Valid ? _fnPos() : Vector3.zero;
    }
}
