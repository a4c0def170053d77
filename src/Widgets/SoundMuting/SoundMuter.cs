/*
 * Computes the output volume as the lowest Volume among reasons whose callbacks still return true.
 * It starts from 1, so an empty list gives full volume. Reasons that no longer apply are removed
 * during the same pass.
 */
using System.Collections.Generic;
using UnityEngine;
namespace SeltaVel.Core.Widgets.SoundMuting
{
    public class SoundMuter
    {
        public List<SoundMuteReason> Reasons = new List<SoundMuteReason>();
        
        public float GetVolume() {
            float volume = 1f;
            int count = this.Reasons.Count;
            int index = 0;
            while (index < count) {
                if (this.Reasons[index].StillApplied()) {
                    volume = Mathf.Min(this.Reasons[index].Volume, volume);
                }
                else {
                    this.Reasons.RemoveAt(index);
                    // Stepping back cancels the increment below, so the element that shifted into
                    // the removed slot is still checked.
                    index--;
                    count--;
                }
                index++;
            }
            return volume;
        }
    }
}
