/*
 * Adds items to a stack and reports how much of the stack is used.
 */
namespace SeltaVel.Core.Recursion
{
    public interface IStack<T>
    {
        void AddToStack(T thing);

        int StackUsed { get; }
    }
}
