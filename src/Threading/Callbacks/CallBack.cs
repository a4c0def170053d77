using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Callbacks
{
    /// <summary>
    /// Dispatches an action to the main thread when running. In general you should
    /// try and implement a version of these without garbage generation (i.e via struct, or pre-existing classes).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class Callback<T> : ICallback
    {
        protected T _obj;

        protected Callback(T obj)
        {
            _obj = obj;
        }

        /// <summary>
        /// Dispatches this instance itself, so no closure is allocated and the same object can be
        /// enqueued again.
        /// </summary>
        public void Enqueue()
        {
            GameEvents.Callbacks.DispatchToMainThread(this);
        }
        public abstract void Do();
    }

    /// <summary>
    /// Enqueued lets the owner avoid enqueueing again while a dispatch is still pending.
    /// </summary>
    public abstract class CallbackWithToggle<T> : ICallback
    {
        protected T _obj;

        public bool Enqueued { get; private set; } = false;

        protected CallbackWithToggle(T obj)
        {
            _obj = obj;
        }

        public void Enqueue()
        {
            // Set before the dispatch, so a check made right after Enqueue already sees true.
            Enqueued = true;
            GameEvents.Callbacks.DispatchToMainThread(this);
        }

        public void Do()
        {
            _Do();
            // Cleared only after _Do returns. If _Do throws, Enqueued stays true.
            Enqueued = false;
        }

        protected abstract void _Do();
    }

    /// <summary>
    /// The argument is kept in a field until Do runs on the main thread.
    /// </summary>
    public abstract class CallbackWithObject<T, TToApply> : ICallback
    {
        protected T _obj;
        protected TToApply _toApply;

        protected CallbackWithObject(T obj)
        {
            _obj = obj;
        }

        public void Enqueue(TToApply toApply)
        {
            // A second Enqueue before Do overwrites the stored argument, so Do applies only the
            // latest value.
            _toApply = toApply;
            GameEvents.Callbacks.DispatchToMainThread(this);
        }

        public void Do()
        {
            ApplyTo(_obj, _toApply);
        }

        protected abstract void ApplyTo(T obj, TToApply toApply);
    }

    /// <summary>
    /// The stored arguments follow the same rule: a later Enqueue before Do overwrites both.
    /// </summary>
    public abstract class CallbackWithObjects<T, TToApply, TToApply2> : ICallback
    {
        protected T _obj;
        protected TToApply _toApply;
        protected TToApply2 _toApply2;

        protected CallbackWithObjects(T obj)
        {
            _obj = obj;
        }

        public void Enqueue(TToApply toApply, TToApply2 toApply2)
        {
            _toApply = toApply;
            _toApply2 = toApply2;
            GameEvents.Callbacks.DispatchToMainThread(this);
        }

        public void Do()
        {
            ApplyTo(_obj, _toApply, _toApply2);
        }

        protected abstract void ApplyTo(T obj, TToApply toApply, TToApply2 toApply2);

    }

    /// <summary>
    /// Dispatches an action to the main thread when running. In general you should
    /// try and implement a version of these without garbage generation (i.e via struct, or pre-existing classes).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class CallbackWithThreeObjects<T, TToApply, TToApply2, TToApply3> : ICallback
    {
        /// <summary>
        /// Three stored arguments. Each Enqueue replaces all three before dispatch.
        /// </summary>
        protected T _obj;
        protected TToApply _toApply;
        protected TToApply2 _toApply2;
        protected TToApply3 _toApply3;

        protected CallbackWithThreeObjects(T obj)
        {
            _obj = obj;
        }

        public void Enqueue(TToApply toApply, TToApply2 toApply2, TToApply3 toApply3)
        {
            _toApply = toApply;
            _toApply2 = toApply2;
            _toApply3 = toApply3;
            GameEvents.Callbacks.DispatchToMainThread(this);
        }

        public void Do()
        {
            ApplyTo(_obj, _toApply, _toApply2, _toApply3);
        }

        protected abstract void ApplyTo(T obj, TToApply toApply, TToApply2 toApply2, TToApply3 toApply3);
    }

    /// <summary>
    /// Dispatches an action to the main thread when running. In general you should
    /// try and implement a version of these without garbage generation (i.e via struct, or pre-existing classes).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class CallbackWithFourObjects<T, TToApply, TToApply2, TToApply3, TToApply4> : ICallback
    {
        /// <summary>
        /// Four stored arguments. Each Enqueue replaces all four before dispatch.
        /// </summary>
        protected T _obj;
        protected TToApply _toApply;
        protected TToApply2 _toApply2;
        protected TToApply3 _toApply3;
        protected TToApply4 _toApply4;

        protected CallbackWithFourObjects(T obj)
        {
            _obj = obj;
        }

        public void Enqueue(TToApply toApply, TToApply2 toApply2, TToApply3 toApply3, TToApply4 toApply4)
        {
            _toApply = toApply;
            _toApply2 = toApply2;
            _toApply3 = toApply3;
            _toApply4 = toApply4;
            GameEvents.Callbacks.DispatchToMainThread(this);
        }

        public void Do()
        {
            ApplyTo(_obj, _toApply, _toApply2, _toApply3, _toApply4);
        }

        protected abstract void ApplyTo(T obj, TToApply toApply, TToApply2 toApply2, TToApply3 toApply3, TToApply4 toApply4);
    }
    

        /// <summary>
    /// Dispatches an action to the main thread when running. In general you should
    /// try and implement a version of these without garbage generation (i.e via struct, or pre-existing classes).
    /// </summary>
    public abstract class CallbackJustObjects<TToApply, TToApply2> : ICallback
    {
        /// <summary>
        /// No target object, only the two arguments, which are overwritten by each Enqueue before
        /// Do runs.
        /// </summary>
        protected TToApply _toApply;
        protected TToApply2 _toApply2;

        protected CallbackJustObjects()
        {
        }

        public void Enqueue(TToApply toApply, TToApply2 toApply2)
        {
            _toApply = toApply;
            _toApply2 = toApply2;
            GameEvents.Callbacks.DispatchToMainThread(this);
        }

        public void Do()
        {
            ApplyTo(_toApply, _toApply2);
        }

        protected abstract void ApplyTo(TToApply toApply, TToApply2 toApply2);

    }

}
