/*
 * Rewrites hashes through registered IHashChange entries; Change returns the input unchanged when
 * no entry exists or the entry's check passes, otherwise the entry's output.
 */
using System.Collections.Generic;

namespace SeltaVel.Core.ImageFinder.HashChanging
{
    public class HashChanger
    {
        private readonly Dictionary<string, IHashChange> _lookUps = new Dictionary<string, IHashChange>();

        public string Change(string input)
        {
            if (!this._lookUps.TryGetValue(input, out IHashChange value))
            {
                return input;
            }
            else if (!value.Check(out string output))
            {
                input = output;
            }

            return input;
        }

        /// <summary>
        /// The first registration for a hash wins; later ones for the same key are ignored.
        /// </summary>
        public void AddHashAlteration(string input, IHashChange changer)
        {
            if (!_lookUps.ContainsKey(input))
            {
                _lookUps.Add(input, changer);
            }
        }
    }
}
