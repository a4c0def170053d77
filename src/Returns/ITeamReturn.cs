/*
 * A team ObjectId with a validity flag and a CleanUp step.
 */
using SeltaVel.Core.Id;

namespace SeltaVel.Core.Returns
{
    public interface ITeamReturn
    {
        bool Valid { get; }

        ObjectId Team { get; }

        void CleanUp();
    }
}
