/*
 * Reports the team of a construct, valid while it is held and exists.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns.Interfaces;

namespace SeltaVel.Core.Returns.Teams
{
    public class TeamReturnConstruct : TeamReturnAbstract
    {
        private IConstructForReturns _c;


        public TeamReturnConstruct(IConstructForReturns C)
        {
            _c = C;
        }

        /// <summary>
        /// CleanUp nulls the construct, which makes Valid false from then on.
        /// </summary>
        public override bool Valid => _c != null && _c.Exists;

        public override ObjectId Team => _c.GetTeam();

        public override void CleanUp()
        {
            _c = null;
        }
    }
}
