/*
 * Rate-limits popups per log hash, using the game timer's cached time.
 */
using System.Collections.Generic;
using SeltaVel.Core.Timing;


namespace SeltaVel.Core.Logger.Consumers
{
    public class DecideWhenToPopUp
    {
        public class ErrorAbundance
        {
            public float Time;
            public int Count;


            public ErrorAbundance(float time)
            {
                Time = time;
            }
        }


        private readonly Dictionary<int, ErrorAbundance> _abundanceOfErrorLogging =
            new Dictionary<int, ErrorAbundance>();


        public bool DecideWhetherToUsePopUp(int hashOfLog)
        {
            bool enough = false;


            float time = GameTimer.Instance.TimeCache;

            if (_abundanceOfErrorLogging.TryGetValue(hashOfLog, out ErrorAbundance logInfo))
            {
                // The first sighting always shows. A repeat shows only if at least 2 has passed
                // since the previous sighting and fewer than 4 repeats have shown, so there are at
                // most 5 per hash. For example, sightings at 0, 1 and 3.5 show at 0 and 3.5 only.
                if (time - logInfo.Time >= 2f && logInfo.Count < 4)
                {
                    logInfo.Count++;
                    enough = true;
                }
                // The time refreshes on every sighting, so a steady stream less than 2 apart stays
                // suppressed.
                logInfo.Time = time;
            }
            else
            {
                _abundanceOfErrorLogging.Add(hashOfLog, new ErrorAbundance(time));
                enough = true;
            }

            return enough;
        }
    }
}
