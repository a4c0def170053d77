using System.Collections.Generic;
using UnityEngine;
namespace SeltaVel.Core.Widgets.SoundMuting
{
    /// <summary>
    /// Volume is the lowest among active mute reasons, or 1 when none apply.
    /// </summary>
    public class SoundMuter
    {
        public List<SoundMuteReason> Reasons = new List<SoundMuteReason>();
        
        public float GetVolume() {
            float num = 1f;
            int count = this.Reasons.Count;
            int num2 = 0;
            while (num2 < count) {
                // Reasons whose condition no longer holds are removed while iterating; the index
                // steps back so the shifted next item is not skipped.
                if (this.Reasons[num2].StillApplied()) {
                    num = Mathf.Min(this.Reasons[num2].Volume, num);
                }
                else {
                    this.Reasons.RemoveAt(num2);
                    num2--;
                    count--;
                }
                num2++;
            }
            return num;
        }
    }
}
