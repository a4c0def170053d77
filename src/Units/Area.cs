/*
 * Represents an area stored in square metres, built from a value and an area unit, from a length
 * and width sharing one length unit, or from Length values. Units without a branch in either
 * switch throw NotSupportedException. Arithmetic keeps results in square metres and links Area
 * with Length to give Length or Volume. The OneDoubleJsonConverter attribute together with
 * OurDoubleToSave lets the struct be saved as its square-metre value alone.
 */
using UnityEngine;
using System;
using SeltaVel.Core.JsonPlus.Converters;
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
    /// <summary>
    /// Credit: https://www.thefreedictionary.com/list-of-units-of-measurement.htm
    /// </summary>
    public enum AreaUnit
    {
        /// <summary>
        /// Metres squared
        /// </summary>
        MetersSquared,

        /// <summary>
        /// Centimetres squared
        /// </summary>
        CmSquared,

        /// <summary>
        /// Feet squared
        /// </summary>
        FeetSquared
    }

    /// <summary>
    /// Measured in metres
    /// Can be added, subracted, multplied or divided by a scalar
    /// </summary>
    [JsonConverter(typeof(OneDoubleJsonConverter))]
    public struct Area : IOneDoubleToSave
    {
        /// <summary>
        /// Serialization hook mapped straight onto the square-metre value.
        /// </summary>
        public double OurDoubleToSave
        {
            get { return MetersSquared; }
            set { MetersSquared = value; }
        }

        [JsonProperty] public double MetersSquared { get; private set; }

        public double MmSquared => MetersSquared * 1e6;

        public double CmSquared => MetersSquared * 10000;

        public double KmSquared => MetersSquared / 1e6;

        public double umSquared => MetersSquared * 1e12;

        /// <summary>
        /// One square foot is taken as 0.092903 m², so 1 m² reads as about 10.764 ft².
        /// </summary>
        public double FeetSquared => MetersSquared / 0.092903;

        public Area(double a, AreaUnit unit = AreaUnit.MetersSquared)
            : this()
        {
            switch (unit)
            {
                case AreaUnit.MetersSquared:
                    MetersSquared = a;
                    break;
                case AreaUnit.CmSquared:
                    MetersSquared = a / 10000;
                    break;
                case AreaUnit.FeetSquared:
                    MetersSquared = a * 0.092903;
                    break;
                default:
                    throw new NotSupportedException("Area unit not supported");
            }
        }

        /// <summary>
        /// Both sides must be in the same unit: 100 mm by 200 mm becomes 0.1 m × 0.2 m = 0.02 m²,
        /// and any length unit other than Mm, Microns or Meters throws.
        /// </summary>
        public Area(double l, double w, LengthUnit unit = LengthUnit.Meters)
            : this()
        {
            switch (unit)
            {
                case LengthUnit.Mm:
                    MetersSquared = l * 0.001 * w * 0.001;
                    break;
                case LengthUnit.Microns:
                    MetersSquared = l * 0.000001 * w * 0.000001;
                    break;
                case LengthUnit.Meters:
                    MetersSquared = l * w;
                    break;
                default:
                    throw new NotSupportedException("Length unit not supported");
            }
        }

        public Area(Length l, Length w) : this()
        {
            MetersSquared = l.Meters * w.Meters;
        }

        /// <summary>
        /// Width is equal to length
        /// </summary>
        public Area(Length wl) : this()
        {
            MetersSquared = wl.Meters * wl.Meters;
        }


        public bool IsPositive
        {
            get { return MetersSquared > 0; }
        }

        /// <summary>
        /// Side of a square with this area; a negative area gives NaN from Math.Sqrt.
        /// </summary>
        public Length SquareRoot()
        {
            return new Length(Math.Sqrt(MetersSquared), LengthUnit.Meters);
        }

        /// <summary>
        /// provide the value of diameter in metres
        /// </summary>
        public static Area CircleDiameter(Length diameter)
        {
            // Area of a circle, π·d²/4, so a 2 m diameter gives π m².
            return new Area((diameter.Meters * diameter.Meters / 4) * Math.PI, AreaUnit.MetersSquared);
        }

        public static Length operator /(Area A, Length L)
        {
            // Divides out one side, so 6 m² over 2 m gives 3 m.
            return new Length(A.MetersSquared / L.Meters, LengthUnit.Meters);
        }

        public static Area operator *(Area A, double d)
        {
            return new Area((A.MetersSquared * d), AreaUnit.MetersSquared);
        }

        public static Area operator /(Area A, double d)
        {
            return new Area((A.MetersSquared / d), AreaUnit.MetersSquared);
        }

        public static Area operator *(double d, Area A)
        {
            return new Area((A.MetersSquared * d), AreaUnit.MetersSquared);
        }

        /// <summary>
        /// Unitless ratio, so 3 m² / 1.5 m² = 2.
        /// </summary>
        public static double operator /(Area a, Area b)
        {
            return a.MetersSquared / b.MetersSquared;
        }

        public static bool operator >(Area a, Area b)
        {
            return a.MetersSquared > b.MetersSquared;
        }

        public static bool operator <(Area a, Area b)
        {
            return a.MetersSquared < b.MetersSquared;
        }

        public static Area operator +(Area a, Area b)
        {
            return new Area(a.MetersSquared + b.MetersSquared, AreaUnit.MetersSquared);
        }

        public static Volume operator *(Area A, Length L)
        {
            // Base area times height, multiplied in SI units, so 2 m² × 3 m passes 6 to Volume.
            return new Volume(A.MetersSquared * L.Meters);
        }

        public static Area operator -(Area A, Area B)
        {
            return new Area(A.MetersSquared - B.MetersSquared);
        }
    }
}
