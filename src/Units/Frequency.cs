/*
 * Stores an angular frequency in cycles per milliradian and converts it to cycles per radian or
 * per degree on demand. Sums, differences, ratios and comparisons go through CyPerRad, while
 * scalar multiply and divide stay in CyPerMrad. The product of two frequencies, or a frequency
 * squared, becomes a PerSolidAngle. Conversions to spatial frequency and to cycles per picture
 * width are handed to FrequencyConversions.
 */
using SeltaVel.Core.Maths;

namespace SeltaVel.Core.Units {
    public struct Frequency {

        /// <summary>
        /// The fundamental variable.
        /// </summary>
        public double CyPerMrad {get; private set; }

        /// <summary>
        /// A milliradian is a thousandth of a radian, so 2 cycles per mrad equals 2000 cycles per
        /// radian.
        /// </summary>
        public double CyPerRad => CyPerMrad * 1000d;

        public double CyPerDeg => EoMaths.Deg2Rad(CyPerRad);

        public Frequency(double freq, FrequencyUnit unit) : this() {
            switch (unit)
            {
                case FrequencyUnit.CyPerMrad:
                    CyPerMrad = freq;
                    break;
                case FrequencyUnit.CyPerRad:
                    // Reverses CyPerRad, so 2000 cycles per radian is stored as 2.
                    CyPerMrad = freq / 1000d;
                    break;
                case FrequencyUnit.CyPerDeg:
                    // convert to mrad
                    CyPerMrad = (EoMaths.Rad2Deg(freq) / 1000d);
                    break;
                default:

                    System.Exception exception = new System.NotImplementedException("Frequency unit not implemented");
                    break;
            }
        }

        /// <summary>
        /// WONT CYCLE RESULTS, because null fequency but -E and E are irrelevant
        /// </summary>
        public Frequency Absolute => new Frequency(System.Math.Abs(CyPerMrad),FrequencyUnit.CyPerMrad);

        public SpatialFrequency GetSpatial(Angle fieldOfView, Length chipDimension) {
            return FrequencyConversions.AngularToSpatial(this, fieldOfView, chipDimension);
        }

        public SpatialFrequency GetSpatial(Length focalLength) {
            return FrequencyConversions.AngularToSpatial(this, focalLength);
        }

        public double GetCyPerPictureWidth(Angle fieldOfView) {
            return FrequencyConversions.MradToPictureWidth(CyPerMrad,fieldOfView);
        }
        
        public PerSolidAngle Squared() {
            // Squares the per-radian value, so 2000 cy/rad gives 4,000,000 per square radian.
            return new PerSolidAngle(CyPerRad * CyPerRad, PerSolidAngleUnit.PerSquareRad);
        }

        #region Operator Overload

        public static Frequency operator *(Frequency f, double k) {
            return new Frequency(f.CyPerMrad * k, FrequencyUnit.CyPerMrad);
        }
        
        public static Frequency operator *(double k, Frequency f) {
            return new Frequency(f.CyPerMrad * k, FrequencyUnit.CyPerMrad);
        }

        public static Frequency operator /(Frequency f, double k) {
            return new Frequency(f.CyPerMrad / k, FrequencyUnit.CyPerMrad);
        }
        
        public static PerSolidAngle operator *(Frequency a, Frequency b) {
            return new PerSolidAngle(a.CyPerRad * b.CyPerRad, PerSolidAngleUnit.PerSquareRad);
        }

        public static Frequency operator + (Frequency a, Frequency b) {
            // Adds in CyPerRad and rebuilds through the CyPerRad branch, which divides by 1000, so
            // the stored value stays in cycles per milliradian.
            return new Frequency(a.CyPerRad + b.CyPerRad, FrequencyUnit.CyPerRad);
        }

        public static Frequency operator - (Frequency a, Frequency b) {
            return new Frequency(a.CyPerRad - b.CyPerRad, FrequencyUnit.CyPerRad);
        }

        public static double operator /(Frequency a, Frequency b) {
            // Returns a plain ratio, because the unit cancels when both sides are in CyPerRad.
            return a.CyPerRad / b.CyPerRad;
        }
        
        public static bool operator >(Frequency a, Frequency b) {
            return a.CyPerRad > b.CyPerRad;
        }

        public static bool operator <(Frequency a, Frequency b) {
            return a.CyPerRad < b.CyPerRad;
        }
        
        public static double operator *(Angle a, Frequency b) {
            // Gives a dimensionless cycle count across the angle: 0.01 rad × 2000 cy/rad = 20
            // cycles.
            return a.Rad * b.CyPerRad;
        }

        public override int GetHashCode() {
            // Hashes the same CyPerMrad value that Equals compares, so frequencies that are equal
            // share a hash code.
            return CyPerMrad.GetHashCode();
        }

        public override bool Equals(object obj) {
            if (obj is Frequency) {
                // Equality is an exact double comparison, so two values that differ only by
                // floating-point rounding, for example after a round trip through CyPerRad, can
                // compare unequal.
                return ((Frequency)obj).CyPerMrad == CyPerMrad;
            }
            
            return false;
        }

        #endregion
    }
}
