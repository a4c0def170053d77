/*
 * Stores one mark on the cached game clock from GameTimer.Instance and reports game seconds
 * elapsed since it. The value -1000 means unset for NeverSet and HasBeenSet, so a real mark at
 * exactly that time would also read as unset. Now(GameTime) copies another instance's mark.
 */
using SeltaVel.Core.Timing;
namespace SeltaVel.Core.Widgets
{
    public class GameTime
    {
        public GameTime() {
        }
        
        public void Now() {
            this._last = GameTimer.Instance.TimeCache;
        }
        
        public void Now(GameTime time) {
            this._last = time._last;
        }
        
        public void Increment(float increment) {
            this._last += increment;
        }
        
        public float Since {
            get {
                return GameTimer.Instance.TimeCache - this._last;
            }
        }
        
        public bool NeverSet() {
            return this._last == -1000f;
        }
        
        public void Unset() {
            this._last = -1000f;
        }
        
        public bool NotSetThisFrame() {
            return GameTimer.Instance.TimeCache != this._last;
        }
        
        public void CheckAgain(float cycleTime, float offset) {
            // Back-dates the mark so Since is cycleTime minus offset right away; with cycleTime 5
            // and offset 1, Since reads 4, so a check for 5 seconds passes one second later.
            this._last = GameTimer.Instance.TimeCache - cycleTime + offset;
        }
        
        public float Last {
            get {
                return this._last;
            }
        }
        
        public bool HasBeenSet() {
            return this._last != -1000f;
        }
        
        private float _last = -1000f;
    }
}
