using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
    /// <summary>
    /// Look at it another way, it's the Illuminance per steradian <br></br>
    /// You can convert to illuminance simply by multiplying by solid angle of emission. <br></br>
    /// NB Area of hemisphere = 2 PI r2 = 2 PI Steradians <br></br>
    /// </summary>
    public struct Luminance
    {
        /// <summary>
        /// Candelas per square metre equal lumens per square metre per steradian, so both units
        /// store the same number.
        /// </summary>
        [JsonProperty]
        public double LumenPerMSquaredPerSteradian { get; private set; }

        public double CandellasPerMSquared => LumenPerMSquaredPerSteradian;

        /// <summary>
        /// https://en.wikipedia.org/wiki/Foot-lambert
        /// </summary>
        public double FootLamberts => LumenPerMSquaredPerSteradian / 3.426;

        public Luminance(double luminance, LuminanceUnits units)
        {
            switch (units)
            {
                case LuminanceUnits.CandellasPerMSquared:
                    LumenPerMSquaredPerSteradian = luminance;
                    break;
                case LuminanceUnits.LumenPerMSquaredPerSteradian:
                    LumenPerMSquaredPerSteradian = luminance;
                    break;
                // Unlisted units throw instead of defaulting.
                default:
                    throw new System.NotSupportedException("Not supported");
            }
        }
    }
}
