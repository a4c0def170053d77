/*
 * An AbstractTicker that reads the cached real time since startup; the parameterless constructor
 * leaves the default period at 1.
 */
using SeltaVel.Core.Timing;
namespace SeltaVel.Core.Widgets
{
    public class Ticker_RealTime : AbstractTicker
    {
        protected override float GetTime() {
            return GameTimer.Instance.RealTimeSinceStartUpCache;
        }
        
        public Ticker_RealTime(float defaultPeriod) : base(defaultPeriod) {
        }
        
        public Ticker_RealTime() {
        }
    }
}
