using Newtonsoft.Json;

namespace SeltaVel.Core.Units {
    /// <summary>
    /// Stores the f-number as is; the derived values below divide by it, so zero gives infinity.
    /// </summary>
    public struct FNumber {
        [JsonProperty]
        public double fNumber { get; private set; }
        
        /// <summary>
        /// Numerical aperature (lens light gathering power; sort of). FOV = 2.NA
        /// </summary>
        public double NumericalAperature => 1d / (2d * fNumber);

        /// <summary>
        /// Really only world for theta = 0. This gives the fraction of light falling on sensor compared with the total emited from the source i.e. representing all directions.
        /// Assume We = 1 for Watt/m^2 emission. We' = 1/4 F^2 for Watt/m^2 measured on detector.
        /// </summary>
        public double OneOverFourFnumberSquared => 1d / (4d * fNumber * fNumber);

        /// <summary>
        /// Reciprocal of OneOverFourFnumberSquared: f/2 gives 16.
        /// </summary>
        public double FourFnumberSquared => 4d * fNumber * fNumber;

        public FNumber(double fnumber) {
            fNumber = fnumber;
        }
    }
}
