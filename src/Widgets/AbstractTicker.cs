/*
 * Measures time elapsed since a stored mark on a clock that subclasses supply through GetTime, and
 * turns it into periodic triggers and a decaying scale factor. Now sets the mark, CheckAndReset
 * fires and re-marks once the elapsed time passes a period, and QueueOneShot pushes the mark far
 * into the past so the next check fires at once.
 */
using SeltaVel.Core.Timing;
using UnityEngine;
namespace SeltaVel.Core.Widgets
{
    public abstract class AbstractTicker : ITicker
    {
        protected abstract float GetTime();
        
        public float TimeSince {
            get {
                return this.GetTime() - this._tic;
            }
        }
        
        public void Now() {
            this._tic = this.GetTime();
        }
        
        protected AbstractTicker(float defaultPeriod) {
            this._defaultPeriod = defaultPeriod;
        }
        
        public void QueueOneShot() {
            this._tic = -100000f;
        }
        
        protected AbstractTicker() {
            this._defaultPeriod = 1f;
        }
        
        public bool CheckAndReset(float timeToCheck) {
            // A negative default period disables every CheckAndReset call, including those given
            // an explicit period.
            if (this._defaultPeriod < 0f) {
                return false;
            }
            if (this.TimeSince > timeToCheck) {
                this.Now();
                return true;
            }
            return false;
        }
        
        public bool CheckAndReset() {
            return this.CheckAndReset(this._defaultPeriod);
        }
        
        public float Enlarge(float maximumEnlargementFactor, float backToUnityTime, float stayLargeDuration = 0f) {
            float timeAfterHold = Mathf.Max(0f, this.TimeSince - stayLargeDuration);
            // Example: factor 3, backToUnityTime 2, hold 0.5, TimeSince 1.5 gives timeAfterHold 1
            // and scale 3 / 2 = 1.5; the result never drops below 1.
            float scale = maximumEnlargementFactor / System.Math.Max(1f, timeAfterHold * backToUnityTime);
            return Mathf.Max(1f, scale);
        }
        
        protected float _tic;
        
        private readonly float _defaultPeriod;
    }
}
