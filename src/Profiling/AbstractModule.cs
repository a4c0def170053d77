namespace SeltaVel.Profiling
{
    /// <summary>
    /// A set of profiles for one area of the game. Instance is made on first use and OnAdd has run
    /// on Entry.Collection before it is returned, so callers can use it whether or not P.Active is
    /// set.
    /// </summary>
    public abstract class AbstractModule<TSelf> where TSelf : AbstractModule<TSelf>, new()
    {
        private static volatile TSelf _instance;

        public static TSelf Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (Entry.LOCK)
                    {
                        if (_instance == null)
                        {
                            TSelf module = new TSelf();
                            module.OnAdd(Entry.Collection);
                            Entry.ModuleResets.Add(() => _instance = null);
                            _instance = module;
                        }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Creates the module's groupings and profiles in the collection.
        /// </summary>
        public abstract void OnAdd(IProfileCollection collection);
    }
}
