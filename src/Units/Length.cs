/*
 * Stores a distance in metres, with an optional Direction vector, and converts it to and from
 * microns, millimetres, centimetres, kilometres, nanometres, feet and inches. Addition,
 * subtraction and scalar operators work through millimetres and rebuild a metre value. Ratios,
 * comparisons and the products that yield Speed, Area and Volume use metres directly. Arithmetic
 * results are built without a Direction. ToString picks a unit by size, and the triangle helper
 * returns Zero when its inputs would give a negative square.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
    using JsonPlus.Converters;
    using UnityEngine;

    [JsonConverter(typeof(OneDoubleJsonConverter))]
    public struct Length : IOneDoubleToSave
    {
        /// <summary>
        /// Exposes Meters as the single double required by IOneDoubleToSave; writes go straight to
        /// Meters, and Direction is not part of this value.
        /// </summary>
        public double OurDoubleToSave
        {
            get => Meters;
            set => Meters = value;
        }

        [JsonProperty]
        /// <summary>
        /// The fundamental variable.
        /// </summary>
        public double Meters { get; private set; }
        
        [JsonIgnore]
        public double Microns => Meters * 1000000;

        [JsonIgnore]
        /// <summary>
        /// Area squared?
        /// </summary>
        public double MetersSquared => Meters * Meters;
        
        public double Cm => Meters * 100;
        

        public double Mm => Meters * 1000;

        public double Nanometers => Meters * 1000000000;

        /// <summary>
        /// Divides metres by 1000, so 2500 m reads as 2.5 km.
        /// </summary>
        public double Km => Meters / 1000f;

        public double Feet => Meters * 3.28084;

        /// <summary>
        /// Takes Feet, which uses 3.28084 feet per metre, and multiplies by 12, so 1 m reads as
        /// about 39.37 inches.
        /// </summary>
        public double Inches => Feet * 12;

        public Vector3 Direction { get; private set; }

        /// <summary>
        /// For mono & compatibility
        /// </summary>
        [JsonIgnore]
        public float FMeters => (float) Meters;
        
        /// <summary>
        /// When only a number is passed, C# overload resolution prefers this constructor over the
        /// one with an optional unit. Both treat the number as metres.
        /// </summary>
        public Length(double lengthInMeters) : this() {
            Meters = lengthInMeters;
        }
        
        /// <summary>
        /// Initialise Length in appropriate units.
        /// </summary>
        public Length(double l, LengthUnit unit = LengthUnit.Meters) : this() {

            // Each branch divides or multiplies into metres. A LengthUnit not listed here leaves
            // Meters at 0, because : this() zeroed the struct first.
            if (unit == LengthUnit.Microns) {
                Meters = l / 1000000;
            } else if (unit == LengthUnit.Mm) {
                Meters = l / 1000f;
            } else if (unit == LengthUnit.Meters) {
                Meters = l;
            } else if (unit == LengthUnit.Nanometers) {
                Meters = l / 1000000000;
            } else if (unit == LengthUnit.Km) {
                Meters = l * 1000f;
            } else if (unit == LengthUnit.Cm) {
                Meters = l / 100f;
            } else if (unit == LengthUnit.Feet) {
                Meters = l / 3.28084;
            } else if (unit == LengthUnit.Inch) {
                Meters = (l / 3.28084) / 12;
            }
            
        }

        /// <summary>
        /// Only this constructor sets Direction; every other path leaves it as the default zero
        /// vector.
        /// </summary>
        public Length(double a, LengthUnit unit, Vector3 direction) : this(a,unit) {
            Direction = direction;
        }

        /// <summary>
        /// Format in appropriate units.
        /// </summary>
        public override string ToString()
        {
            // Checks units from largest to smallest: 2500 m prints "2.50Km", 0.5 m prints "0.50m",
            // 0.05 m prints "50.00mm" and 0.0005 m prints "500.00µm". Zero and negative lengths
            // fall through to microns.
            if (Km >= 1)
            {
                return $"{Km:0.00}Km";
            }

            if (Meters >= 0.1f)
            {
                return $"{Meters:0.00}m";
            }

            if (Mm >= 1)
            {
                return $"{Mm:0.00}mm";
            }

            
            return $"{Microns:0.00}µm";
        }


        public static Length Min(Length a, Length b)
        {
            return new Length(System.Math.Min(a.Meters, b.Meters));
        }

        public bool IsPositive => Meters > 0;
        

        public static Length operator +(Length a, Length b) {
            // Adds in millimetres and converts back, so 1 m + 250 mm becomes 1250 mm and is stored
            // as 1.25 m.
            return new Length(a.Mm + b.Mm, LengthUnit.Mm);
        }

        public static Length operator -(Length a, Length b) {
            return new Length(a.Mm - b.Mm, LengthUnit.Mm);
        }

        public static Length operator /(Length a, double b) {
            return new Length(a.Mm / b, LengthUnit.Mm);
        }

        public static Length operator *(Length a, double b) {
            return new Length(a.Mm * b, LengthUnit.Mm);
        }
        
        public static Length operator *(double b, Length a) {
            return new Length(a.Mm * b, LengthUnit.Mm);
        }

        public static double operator /(Length a, Length b) {
            // Returns a plain ratio; dividing by a zero Length gives an infinite or NaN result
            // rather than an exception.
            return a.Meters / b.Meters;
        }

        public static Speed operator /(Length a, Time t) {
            return new Speed(a.Meters / t.Seconds, SpeedUnit.MetresPerSecond);
        }

        public static Volume operator *(Length a, Area b) {
            return new Volume(a.Meters * b.MetersSquared, VolumeUnit.M3);
        }

        public static Area operator *(Length a, Length b) {
            return new Area(a.Meters * b.Meters, AreaUnit.MetersSquared);
        }

        public static bool operator < (Length a, Length b) {
            return a.Meters < b.Meters;
        }
        
        public static bool operator > (Length a, Length b) {
            return a.Meters > b.Meters;
        }
        
        public static bool operator <= (Length a, Length b) {
            return a.Meters <= b.Meters;
        }
        
        public static bool operator >= (Length a, Length b) {
            return a.Meters >= b.Meters;
        }

        public static Length operator -(Length a) {
            // Negates through the metres-only constructor, so the sign flips and Direction is not
            // carried over.
            return new Length(-a.Meters);
        }

        [JsonIgnore]
        public Area Squared => new Area(MetersSquared, AreaUnit.MetersSquared);

        /// <summary>
        /// Given the hypotenuse and a small side, find other.
        /// </summary>
        public static Length OtherSmallSideOfRightAngleTriangleGivenHypotenuseAndOneSmallSide(Length h, Length a) {
            // a2 + b2 = h2
            var f = h.Squared - a.Squared;

            // If the thing below zero makes a negative r20, which wielt our smallSide NaN, so just regardit
            if (f.MetersSquared >= 0) {
                
                // With h = 5 m and a = 3 m, f is 25 − 9 = 16 m², and its root gives the 4 m side.
                // If a exceeds h, f is negative and Zero is returned instead.
                return f.SquareRoot();
            }

            return Zero;
        }

        public static Length Zero => new Length(0,LengthUnit.Meters);
    }
}
