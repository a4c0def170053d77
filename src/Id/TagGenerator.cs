/*
 * Builds tags by joining a fixed base string and a per-call suffix with an underscore, e.g. "ship"
 * and "3" give "ship_3".
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.Id
{
    public class TagGenerator
    {
        private string _baseString;

        public TagGenerator(string baseString)
        {
            _baseString = baseString;
        }

        public string GetTag(string extra)
        {
            return string.Format("{0}_{1}", _baseString, extra);
        }
    }
}
