/*
 * Base for periodic checks fed by time steps: the ISectorTimeStep and ITimeStep overloads pass
 * DeltaTime to the abstract float Check, which subclasses can build on IncAndTrigger.
 */
using SeltaVel.Core.Timing;
namespace SeltaVel.Core.Widgets
{
    public abstract class TimedCheckAbstract : ITimedCheck
    {
        public TimedCheckAbstract(float triggerTime) {
            this._triggerTime = triggerTime;
        }
        
        public virtual bool Check(ISectorTimeStep dt) {
            return this.Check(dt.DeltaTime);
        }
        
        public virtual bool Check(ITimeStep dt) {
            return this.Check(dt.DeltaTime);
        }
        
        protected bool IncAndTrigger(float dt) {
            this._timer += dt;
            // The test is strictly greater and any overshoot is discarded, so trigger time 1 with
            // dt 0.5 fires on the third call, not the second.
            if (this._timer > this._triggerTime) {
                this._timer = 0f;
                return true;
            }
            return false;
        }
        
        protected bool Reset() {
            this._timer = 0f;
            // Returning false lets a subclass's Check end with return Reset() as a not-triggered
            // result.
            return false;
        }
        
        public abstract bool Check(float dt);
        
        protected float _timer;
        
        protected readonly float _triggerTime;
    }
}
