namespace SeltaVel.Core.LearningHelp.Immortality
{
    /// <summary>
    /// Marking the same object twice or unmarking one never marked is left to the implementation.
    /// </summary>
    public interface ISetImmortaility
    {
        /// <summary>
        /// ADD it to the collection of immortal objects. It won't ever be unloaded now.
        /// </summary>
        void MarkAsImmortal(object obj);

        /// <summary>
        /// REMOVE, MarkAsMortal, remove from immortal lists. If we load it next time, it will unload if it's no longer used.
        /// </summary>
        void MarkAsMortal(object obj);

        /// <summary>
        /// Empties the whole immortal collection in one call.
        /// </summary>
        void Clear();
    }
}
