/*
 * Gives out an asset's underlying TBaseType object and returns a bool for success.
 */
namespace SeltaVel.Core.ImageFinder
{
    public interface IAsset<TBaseType>
    {
        bool GetBaseType(out TBaseType tex);
    }
}
