/*
 * Check returns false with the replacement hash until a subclass test succeeds, then true with an
 * empty hash. That test runs only once the timer started in the constructor reports more than 10.
 */
using SeltaVel.Core.Widgets;

namespace SeltaVel.Core.ImageFinder.HashChanging
{
    public abstract class HashChangerBase : IHashChange
    {
        private readonly string _replacementHash;
        private readonly RealTime _timeOfCheck = new RealTime();
        /// <summary>
        /// Once true it stays true, so InternalCheck is never called again.
        /// </summary>
        private bool _passed = false;

        protected HashChangerBase(string replacementHash)
        {
            _replacementHash = replacementHash;
            _timeOfCheck.Now();
        }

        protected abstract bool InternalCheck();

        public bool Check(out string newHash)
        {
            if (!_passed)
            {
                // Below this threshold the test is skipped and the replacement is returned.
                if (_timeOfCheck.Since > 10f)
                {
                    _passed = InternalCheck();
                }
            }

            if (_passed)
            {
                newHash = "";
                return true;
            }
            else
            {
                newHash = _replacementHash;
                return false;
            }
        }
    }
}
