/*
 * Stores a per-square-radian value and converts it to per square degree and per square
 * milliradian. Scaling and addition stay in per square radian, and Flip inverts the value into a
 * SolidAngle.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Units {
    public struct PerSolidAngle {


        [JsonProperty]
        /// <summary>
        /// The fundamental variable
        /// </summary>
        public double PerSquareRad { get; private set; }

        public double PerSquareDeg => PerSquareRad / 3282.806350011744;

        /// <summary>
        /// A square milliradian is a millionth of a square radian, so the per-square-milliradian
        /// value is the per-square-radian value divided by 1,000,000; the constructor multiplies
        /// back.
        /// </summary>
        public double PerSquareMrad => PerSquareRad / 1000000d;

        public PerSolidAngle(double a, PerSolidAngleUnit unit) {
            switch (unit)
            {
                case PerSolidAngleUnit.PerSquareRad:
                    PerSquareRad = a;
                    break;
                case PerSolidAngleUnit.PerSquareMrad:
                    PerSquareRad = a * 1000000d;
                    break;
                case PerSolidAngleUnit.PerSquareDeg:
                    PerSquareRad = a * 3282.806350011744;
                    break;
                default:
                    throw new System.NotSupportedException("Per solid angle unit not recognised");
            }
        }

        public static PerSolidAngle operator / (PerSolidAngle a, double k) {
            return new PerSolidAngle(a.PerSquareRad / k, PerSolidAngleUnit.PerSquareRad);
        }

        public static PerSolidAngle operator + (PerSolidAngle a, PerSolidAngle b) {
            return new PerSolidAngle(a.PerSquareRad + b.PerSquareRad, PerSolidAngleUnit.PerSquareRad);
        }
        
        public static PerSolidAngle operator * (PerSolidAngle a, double k) {
            return new PerSolidAngle(a.PerSquareRad * k, PerSolidAngleUnit.PerSquareRad);
        }

        public SolidAngle Flip() {
            // Takes the reciprocal, so 4 per square radian becomes a SolidAngle of 0.25 square
            // radians; a zero value gives an infinite result.
            return new SolidAngle(1 / PerSquareRad, SolidAngleUnit.RadSquared);
        }
    }
}
