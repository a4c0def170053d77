/*
 * Runs its Call with an IStack of the same item type.
 */
namespace SeltaVel.Core.Recursion
{
    public interface IStackable<T>
    {
        void Call(IStack<T> stack);
    }
}
