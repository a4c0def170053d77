/*
 * Records y values against a running clock and can shrink the record to a fixed number of evenly
 * spread samples through interpolation. LogDt adds dt to _logTime before storing it, so times are
 * cumulative.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.DataSources;
using SeltaVel.Core.DataSources.Scales;
using SeltaVel.Core.Maths;

namespace SeltaVel.Core.Control.Tuning
{
    /* Keep a record of positions over time. Can be downsampled to save space,
     * and the resolution of the data is enough for plotting.
     */
    
    
    public class XYHistory
    {

        private float _logTime = 0;
        
        public List<float> Times = new List<float>();
        public List<float> Positions = new List<float>();

        public void LogDt(float dt, float y)
        {
            // Example: three calls with dt 0.1 store the times 0.1, 0.2 and 0.3, so the first time
            // is dt and not zero.
            Times.Add(_logTime+=dt);
            Positions.Add(y);
        }

        public void DownsampleTo(int number)
        {

            // Does nothing when there are already number samples or fewer.
            if( Times.Count <= number) return;

            Interpolation interpolator = new Interpolation(
                Times.Select(t => (double)t).ToArray(),
                Positions.Select(t => (double)t).ToArray());

            float start = Times[0];
            float end = Times.Last();
            
            
            // Resampling spans from the first to the last logged time, and both lists are then
            // replaced. _logTime is not reset, so later LogDt calls continue the same clock.
            LinScale scale = new LinScale(start, end, number);
            ScaleSource source = new ScaleSource(scale, x => interpolator[x]);

            Times = source.Xs.Select(t => (float)t).ToList();
            Positions = source.Ys.Select(t => (float)t).ToList();
        }
    }
}
