/*
 * A source that yields IImage values, adding no members to ISource.
 */
namespace SeltaVel.Core.ImageFinder
{
    public interface IImageSource : ISource<IImage>
    {
    }
}
