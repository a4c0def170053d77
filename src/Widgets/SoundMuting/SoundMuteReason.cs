/*
 * Pairs a volume cap with a callback that reports whether the cap still holds; StillApplied
 * invokes that callback on each call.
 */
using System;
namespace SeltaVel.Core.Widgets.SoundMuting
{
    public class SoundMuteReason
    {
        public float Volume { get; private set; }
        
        public SoundMuteReason(Func<bool> fnStillApply, float volume) {
            this.fnStillApplied = fnStillApply;
            this.Volume = volume;
        }
        
        public bool StillApplied() {
            return this.fnStillApplied();
        }
        
        private Func<bool> fnStillApplied;
    }
}
