/*
 * Tracks a citizen's global position while the citizen is not deleted; CleanUp drops the reference
 * so Valid turns false.
 */
using SeltaVel.Core.Returns.Interfaces;
using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
    public class PositionReturnCitizen : PositionReturnAbstract
    {
        private ICitizenForReturns _c;


        public PositionReturnCitizen(ICitizenForReturns C)
        {
            _c = C;
        }

        public override bool Valid => _c != null && _c.NotDeleted;

        public override void CleanUp()
        {
            _c = null;
        }

        /// <summary>
        /// Returns Vector3.zero when invalid, including after CleanUp.
        /// </summary>
        public override Vector3 Position => Valid ? _c.GlobalPosition : Vector3.zero;
    }
}
