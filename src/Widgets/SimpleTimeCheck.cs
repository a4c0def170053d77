/*
 * Fires when the summed dt passes the trigger time, then counts again from zero.
 */
namespace SeltaVel.Core.Widgets
{
    public class SimpleTimeCheck : TimedCheckAbstract
    {
        public SimpleTimeCheck(float triggerTime) : base(triggerTime) {
        }
        
        public override bool Check(float dt) {
            return this.IncAndTrigger(dt);
        }
    }
}
