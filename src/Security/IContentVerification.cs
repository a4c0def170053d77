/*
 * Produces a save hash from disk contents or from memory contents; each returns a bool for
 * success.
 */
namespace SeltaVel.Core.Security
{
    public interface IContentVerification
    {
        bool SaveHashBasedOnDiskContents(out string hash);
        bool SaveHashBasedOnRamContents(out string hash);
    }
}
