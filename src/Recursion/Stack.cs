using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Recursion
{
    /// <summary>
    /// Used to enact a recursion of sorts, but one which is a lot safer than simply calling a function from inside it's call function
    /// Because when you call a function from inside another function, the stack used to reference the parent of the inner function is added to the stack
    /// and so we can end up throwing stack overflow exceptions when parsing deep trees, like those on a grid.
    ///
    /// Instead we want to create a stack independent of the host and so we using something like an IEnumerator, save that it is designed to perform sub functions
    /// a sub element at a time, rather than a chunk of elements as an enumerator typically operates.
    ///
    /// So, a flood fill algorithm would go something like
    ///
    /// f(x)
    /// {
    /// do something to x, like colour it, if it isn't already
    /// then find it's neihbours x+1, x-1... etc and sent them to the stack.
    /// Wait until the element in the stack is finished, and get the next one
    /// }
    /// </summary>
    public class Stack<T> : Collections.Deque<T>, IStack<T>
    {
        private readonly Action<T, IStack<T>> _operate;
        public StackInsertRules InsertRule = StackInsertRules.OnTheEnd;

        public Stack(int size, Action<T, IStack<T>> operation) : base(size, true)
        {
            _operate = operation;
        }


        public void Run(T initialElement)
        {
            AddToStack(initialElement);

            // Items that Operate adds during this loop are handled in the same loop, so Run
            // returns only once nothing is pending.
            while (Count > 0)
            {
                // Pop takes from the front. With OnTheEnd, items run in the order they were added
                // (breadth-first). With the other rule, the newest item runs first (depth-first).
                var t = Pop();
                Operate(t);
            }
        }

        public virtual void Operate(T element)
        {
            _operate.Invoke(element, this);
        }


        public int StackUsed => Count;


        private T Pop()
        {
            return PopFront();
        }

        public void AddToStack(T thing)
        {
            // A value-type T can never be null, so this check only affects reference types.
            if (thing == null)
            {
                throw new Exception("Should not be null");
            }

            if (InsertRule == StackInsertRules.OnTheEnd)
            {
                PushBack(thing);
            }
            else
            {
                PushFront(thing);
            }
        }
    }

    public class StackWithStackable<T> : Stack<T> where T : IStackable<T>
    {
        public StackWithStackable(int size) : base(size, null)
        {
        }


        /// <summary>
        /// The base class gets a null delegate, so every element must be sent to its own Call here.
        /// </summary>
        public sealed override void Operate(T element)
        {
            element.Call(this);
        }
    }
}
