/*
 * Holds a due time on the cached game clock: Now sets it extraTime ahead, Postpone moves it
 * further, and SetDueTime sets it outright. Happened turns true only once the clock is strictly
 * past the due time.
 */
using System;
using SeltaVel.Core.Timing;
namespace SeltaVel.Core.Widgets
{
    public class GameTimeUntil : IComparable<GameTimeUntil>
    {
        public GameTimeUntil() {
        }
        
        public void Now(float extraTime) {
            this._timeToStop = GameTimer.Instance.TimeCache + extraTime;
        }
        
        public bool Happened {
            get {
                return GameTimer.Instance.TimeCache > this._timeToStop;
            }
        }
        
        public bool NeverSet() {
            return this._timeToStop == -1000f;
        }
        
        public void Unset() {
            this._timeToStop = -1000f;
        }
        
        public float TimeUntil {
            get {
                // Clamped at zero, so with a due time of 10 and a clock at 12 it reads 0 rather
                // than -2.
                return Math.Max(0f, this._timeToStop - GameTimer.Instance.TimeCache);
            }
        }
        
        public void Postpone(float extraTime) {
            this._timeToStop += extraTime;
        }
        
        public void SetDueTime(float due) {
            this._timeToStop = due;
        }
        
        public int CompareTo(GameTimeUntil other) {
            // A reference compared with itself is equal before the null check, and any instance
            // sorts after null.
            if (this == other) return 0;
            if (other == null) return 1;
            return this._timeToStop.CompareTo(other._timeToStop);
        }
        
        private float _timeToStop = -1000f;
    }
}
