/*
 * An AbstractTicker that reads the cached game clock; the parameterless constructor leaves the
 * default period at 1.
 */
using SeltaVel.Core.Timing;
namespace SeltaVel.Core.Widgets
{
    public class Ticker_GameTime : AbstractTicker
    {
        protected override float GetTime() {
            return GameTimer.Instance.TimeCache;
        }
        
        public Ticker_GameTime(float defaultPeriod) : base(defaultPeriod) {
        }
        
        public Ticker_GameTime() {
        }
    }
}
