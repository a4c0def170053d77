/*
 * A source that yields ISound values, adding no members to ISource.
 */
namespace SeltaVel.Core.ImageFinder
{
    public interface ISoundSource : ISource<ISound>
    {
    }
}
