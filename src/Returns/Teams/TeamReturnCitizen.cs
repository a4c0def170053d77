/*
 * Reports a citizen's team, valid while the citizen is held and not deleted.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns.Interfaces;

namespace SeltaVel.Core.Returns.Teams
{
    public class TeamReturnCitizen : TeamReturnAbstract
    {
        private ICitizenForReturns _citizen;


        public TeamReturnCitizen(ICitizenForReturns citizen)
        {
            _citizen = citizen;
        }

        public override bool Valid => _citizen != null && _citizen.NotDeleted;

        /// <summary>
        /// Team does not consult Valid and reads the citizen directly.
        /// </summary>
        public override ObjectId Team => _citizen.GetTeam();

        public override void CleanUp()
        {
            _citizen = null;
        }
    }
}
