using SeltaVel.Core.Enumerations;
using SeltaVel.Core.SeaSurface;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
    /// <summary>
    /// Height of the waves above the still water plane at a frame point.
    /// </summary>
    public static class WaveQuery
    {
        /// <summary>
        /// The result is relative to the water plane, so the caller adds the plane's altitude in
        /// its frame. Waveless gives 0 and MaxPossible the amplitude. Otherwise the wave is
        /// Amplitude * sin(2π(Frequency * d - Speed * Time)), d being the distance along the wave
        /// direction (degrees from +z towards +x) of the point plus WaveSettings.Shift, so waves
        /// stay put when the frame shifts. Opposing waves average that wave with its mirror
        /// travelling the other way. The camera queries take the full wave.
        /// </summary>
        public static float GetHeightAtPoint_CorrectionForFrameWaterHeightNeeded(WaveSettings waveSettings, PosRot framePoint, QueryType queryType)
        {
            if (queryType == QueryType.Waveless)
                return 0;

            if (queryType == QueryType.MaxPossible)
                return waveSettings.Amplitude;

            Vector3 p = framePoint.Pos + WaveSettings.Shift;
            float direction = waveSettings.Direction * Mathf.Deg2Rad;
            float along = p.x * Mathf.Sin(direction) + p.z * Mathf.Cos(direction);
            float time = waveSettings.Speed * waveSettings.Time;

            float height = Mathf.Sin(2 * Mathf.PI * (waveSettings.Frequency * along - time));
            if (waveSettings.OpposingWaves)
                height = (height + Mathf.Sin(2 * Mathf.PI * (-waveSettings.Frequency * along - time))) / 2;

            return waveSettings.Amplitude * height;
        }
    }
}
