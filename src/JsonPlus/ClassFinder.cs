using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace SeltaVel.Core.JsonPlus
{
    /// <summary>
    ///     Finds the type names within json text and uses a corrector to replace those that cannot be resolved
    /// </summary>
    public class ClassFinder
    {
        /// <summary>
        ///     The json formatting means that it'll always start with this word.at
        /// </summary>
        private const string _typeCode = "\"$type\":\"";

        private readonly ICorrector _corrector;

        /// <summary>
        ///     We don't want to keep lookng for it, so we keep some cache.
        /// </summary>
        private Dictionary<string, string> _knownCorrections = new Dictionary<string, string>();

        /// <summary>
        ///     If this bool is true, the type has been found within the object mapping. If this bool is false, the type hasn't
        ///     been found, and should correct to the string
        /// </summary>
        private Dictionary<string, bool> _knownOutcomes = new Dictionary<string, bool>();

        /// <summary>
        ///     Gets a class finder that operates using a corrector to correct broken objects
        /// </summary>
        /// <param name="corrector"></param>
        public ClassFinder(ICorrector corrector)
        {
            _corrector = corrector;
        }

        /// <summary>
        /// Replaces the characters from start for length with the corrected name. Results are
        /// cached per original name, so the corrector sees each name only once.
        /// </summary>
        private void Handle(ref string jsonText, string qualifiedName, int start, int length)
        {
            bool found;

            // On a cache hit, false means a stored correction is reused. True means the name
            // resolved, so the text is left as it is.
            if (_knownOutcomes.TryGetValue(qualifiedName, out found))
            {
                if (!found)
                {
                    qualifiedName = _knownCorrections[qualifiedName];

                    jsonText = jsonText.Remove(start, length);
                    jsonText = jsonText.Insert(start, qualifiedName);
                }

                return;
            }

            // The corrector may overwrite qualifiedName, so the original is kept as the cache key.
            string originalName = qualifiedName;

            if (_corrector.EvaluateAType(ref qualifiedName))
            {
                jsonText = jsonText.Remove(start, length);
                jsonText = jsonText.Insert(start, qualifiedName);

                _knownOutcomes[originalName] = false;
                _knownCorrections[originalName] = qualifiedName;
            }
            else
            {
                _knownOutcomes[originalName] = true;
            }
        }

        /// <summary>
        /// Only matches the compact form "$type":" with no whitespace after the colon. Indented
        /// text written with a space there is passed through unchanged.
        /// </summary>
        public string Sanitise(string jsonText)
        {
            int search = 0;

            while (true)
            {
                int start = jsonText.IndexOf(_typeCode, search);

                if (start == -1) break;

                start += _typeCode.Length;
                int end = jsonText.IndexOf("\"", start);

                if (end == -1) break;

                // Moves end onto the last character of the name, so the name length is end - start
                // + 1.
                end--;

                string qualifiedName = jsonText.Substring(start, end - start + 1);

                Handle(ref jsonText, qualifiedName, start, end - start + 1);

                // Resumes from the first quote at or after start in the possibly altered text,
                // which is the closing quote of the name.
                search = jsonText.IndexOf("\"", start); // The name may have been replaced by one of another length.
            }

            return jsonText;
        }
    }
}
