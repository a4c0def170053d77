/*
 * Holds a fixed team id that is always valid; CleanUp keeps both values.
 */
using SeltaVel.Core.Id;

namespace SeltaVel.Core.Returns.Teams
{
    public class TeamReturnConstant : TeamReturnAbstract
    {
        public TeamReturnConstant(ObjectId team)
        {
            Team = team;
            // Get-only auto-properties can only be set here, so the values never change.
            Valid = true;
        }

        public override bool Valid { get; }
        public override ObjectId Team { get; }

        public override void CleanUp()
        {
        }
    }
}
