/*
 * Behaves like the lambda position return: a position delegate gated by a validity delegate that
 * defaults to always true.
 */
using System;
using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
    public class PositionReturnPosition : PositionReturnAbstract
    {
        private Func<Vector3> _fnReturn;
        private Func<bool> _fnValid;

        /// <summary>
        /// Position goes through Valid, so after CleanUp nulls the delegates it returns
        /// Vector3.zero instead of invoking them.
        /// </summary>
        public override Vector3 Position => Valid ? _fnReturn() : Vector3.zero;

        public override bool Valid => _fnValid != null && _fnValid();

        public override void CleanUp()
        {
            _fnReturn = null;
            _fnValid = null;
        }

        public PositionReturnPosition(Func<Vector3> fnReturn, Func<bool> fnValid)
        {
            _fnReturn = fnReturn;
            _fnValid = fnValid;
        }

        public PositionReturnPosition(Func<Vector3> fnReturn)
        {
            _fnReturn = fnReturn;
            _fnValid = () => true;
        }
    }
}
