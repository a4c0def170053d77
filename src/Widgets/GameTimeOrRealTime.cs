/*
 * Marks the cached game clock and the cached real clock together and reports the smaller of the
 * two elapsed spans, so Since only advances as far as the slower clock has moved since Now. Both
 * marks start at the -1000 sentinel.
 */
using System;
using SeltaVel.Core.Timing;
namespace SeltaVel.Core.Widgets
{
    public class GameTimeOrRealTime
    {
        public GameTimeOrRealTime() {
        }
        
        public void Now() {
            this._lastGame = this._g;
            this._lastReal = this._r;
        }
        
        public float Since {
            get {
                return Math.Min(this._g - this._lastGame, this._r - this._lastReal);
            }
        }
        
        public bool NeverSet() {
            // Only the game mark is tested, which matches the real mark because Now and Unset
            // always set the two together.
            return this._lastGame == -1000f;
        }
        
        public void Unset() {
            this._lastGame = -1000f;
            this._lastReal = -1000f;
        }
        
        private float _g {
            get {
                return GameTimer.Instance.TimeCache;
            }
        }
        
        private float _r {
            get {
                return GameTimer.Instance.RealTimeSinceStartUpCache;
            }
        }
        
        private float _lastGame = -1000f;
        
        private float _lastReal = -1000f;
    }
}
