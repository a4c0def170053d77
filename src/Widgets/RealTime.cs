/*
 * Stores one mark on the cached real time since startup and reports real seconds elapsed since it;
 * -1000 is the unset sentinel that NeverSet tests.
 */
using SeltaVel.Core.Timing;
namespace SeltaVel.Core.Widgets
{
    public class RealTime
    {
        public RealTime() {
        }
        
        public void Now() {
            this._last = GameTimer.Instance.RealTimeSinceStartUpCache;
        }
        
        public void Now(RealTime time) {
            // Copies the other instance's mark, including the unset value, so both then report the
            // same Since.
            this._last = time._last;
        }
        
        public float Since {
            get {
                return GameTimer.Instance.RealTimeSinceStartUpCache - this._last;
            }
        }
        
        public bool NeverSet() {
            return this._last == -1000f;
        }
        
        public void Unset() {
            this._last = -1000f;
        }
        
        private float _last = -1000f;
    }
}
