/*
 * Reports the team of a block, valid while the block is not deleted.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns.Interfaces;

namespace SeltaVel.Core.Returns.Teams
{
    public class TeamReturnBlock : TeamReturnAbstract
    {
        private IBlockForReturns _b;


        public TeamReturnBlock(IBlockForReturns B)
        {
            _b = B;
        }

        /// <summary>
        /// There is no null check here, so reading Valid after CleanUp dereferences a null block.
        /// </summary>
        public override bool Valid => _b.IsNotDeleted;

        public override ObjectId Team => _b.GetTeam();

        public override void CleanUp()
        {
            _b = null;
        }
    }
}
