/*
 * Stores instances derived from TBase and retrieves them by their type.
 */
namespace SeltaVel.Core.Collections
{
    public interface IDictionaryOfTypedTypes<TBase>
    {
        void Add<T>( T t ) where T : TBase;

        T Get<T>() where T : TBase;
    }
}
