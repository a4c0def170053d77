/*
 * Tracks whether an action is requested and whether it was reached, plays a success or failure
 * sound for it, and sums a progress fraction shown as a tint.
 */
using UnityEngine;

using SeltaVel.Core.Help;
using SeltaVel.Core.UiSounds;

namespace SeltaVel.Core.Widgets
{
    public class DoneLatch
    {
        private readonly bool _doIt;
        public bool Doable { get; private set; }

        public readonly bool ResetDefaults;

        public bool CheckFlagDontDoAnything => _doIt;

        public DoneLatch(bool doIt, bool resetDefaults = true)
        {
            _doIt = doIt;
            ResetDefaults = resetDefaults;
        }

        public bool DoIt
        {
            get
            {
                // Reading DoIt marks the latch Doable as a side effect, which Noise and
                // BothDoableAndToBeDone rely on.
                Doable = true;
                return _doIt;
            }
        }

        public bool BothDoableAndToBeDone => Doable && _doIt;

        public float DoneFraction {get; private set;}

        /// <summary>
        /// Adds current/desired to the running fraction and clamps it to -1..1, ignoring a desired
        /// of 0; 1 of 4 twice gives 0.5.
        /// </summary>
        public void IsDone(float current, float desired)
        {
            if(desired == 0)
                return;

            DoneFraction += current/desired;

            DoneFraction = Clamping.Clamp(DoneFraction, -1, 1);
        }

        public void Noise()
        {
            if ( !_doIt )
                return;

            if ( Doable )
                GUISoundManager.GetSingleton().PlaySuccess();
            else
                GUISoundManager.GetSingleton().PlayFailure();
        }

        /// <summary>
        /// Positive fractions fade from white toward green and negative ones toward red; 0.25 gives
        /// (0.75, 1, 0.75).
        /// </summary>
        public Color GetDoneFractionColor()
        {
            if (DoneFraction == 0)
                return Color.white;

            if (DoneFraction > 0)
            {
                var t = Clamping.Clamp01(1 - DoneFraction);

                return new Color(t, 1, t);
            }
            else
            {
                var t = Clamping.Clamp01(1 + DoneFraction);

                return new Color(1, t, t);
            }
        }
    }
}
