/*
 * Abstract base for character clip packs: subclasses supply identity, clip names, registration
 * into a sound source and an unlock check, while Hidden defaults to false.
 */
using System.Collections.Generic;

namespace SeltaVel.Core.ImageFinder.CharacterClipPacks
{
    public abstract class CharacterClips : ICharacterClips
    {
        public virtual bool Hidden => false;

        public abstract string HashName { get; }

        public abstract string Name { get; }

        public abstract string Description { get; }

        public abstract IEnumerable<string> EnumerateClipnames();

        public abstract void Add(SourceCommon<ISound> dictionary);

        /// <summary>
        /// Implementations must assign dlcName on every return path.
        /// </summary>
        public abstract bool IsUnlocked(out string dlcName);
    }
}
