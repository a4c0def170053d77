/*
 * Abstract base for returns that report a team id, with validity and CleanUp.
 */
using SeltaVel.Core.Id;

namespace SeltaVel.Core.Returns.Teams
{
    public abstract class TeamReturnAbstract : ITeamReturn
    {
        public abstract bool Valid { get; }
        public abstract ObjectId Team { get; }
        public abstract void CleanUp();
    }
}
