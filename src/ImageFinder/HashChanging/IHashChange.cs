/*
 * Check returns a bool and passes a new hash string out.
 */
namespace SeltaVel.Core.ImageFinder.HashChanging
{
    public interface IHashChange
    {
        bool Check(out string newHash);
    }
}
