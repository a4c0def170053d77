/*
 * A volume stored as cubic metres and saved through OneDoubleJsonConverter via the
 * IOneDoubleToSave property mapped to M3. It converts to and from cubic centimetres, cubic
 * millimetres and litres, and offers sign tests and clamping. It also has shape factories for
 * posts, cylinders, spheres and plates. Its operators give Mass with a Density, Length with an
 * Area, and plain ratios.
 */
using System;
using SeltaVel.Core.JsonPlus.Converters;
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
	[JsonConverter(typeof(OneDoubleJsonConverter))]
	public struct Volume : IOneDoubleToSave
	{
		public double OurDoubleToSave
		{
			get
			{
                return M3;

			}
			set
			{
                M3 = value;
 
			}
		}



		public bool IsInfinite => double.IsInfinity(M3);

		[JsonProperty]
		public double M3 { get; private set; }

		/// <summary>
		/// Volume factors are the cube of the length factor: 1e6 cm³ and 1e9 mm³ per m³.
		/// </summary>
		public double cM3 => M3 * 1000000;

		/// <summary>
		/// Multiplies the length by the side of a square cross-section twice, so a 3 m post 0.1 m
		/// wide gives 0.03 m³.
		/// </summary>
		public static Volume Post(Length length, Length widthAndDepths)
		{
			return length * widthAndDepths * widthAndDepths;
		}

		                          
		public double mM3 => M3 * 1000000000;

		public double Litre => M3 * 1000;

		public static readonly Volume Zero = new Volume(0, VolumeUnit.M3);

		public Volume(double t, VolumeUnit unit = VolumeUnit.M3)
		{
			switch (unit)
			{
				case VolumeUnit.M3:
					M3 = t;
					break;
				case VolumeUnit.cM3:
					M3 = t / 1000000;
					break;
				case VolumeUnit.mM3:
					M3 = t / 1000000000;
					break;
				case VolumeUnit.Litre:
					M3 = t / 1000;
					break;
				default:
					new NotImplementedException("This volume unit is not supported");
					break;
			}
		}

		public override string ToString()
		{
			// Picks the unit by size: 0.5 m³ stays in m³, and 0.0005 m³ becomes 500 cm³. Anything
			// at or below 0.001 cm³, including zero and negatives, prints in mm³.
			if (M3 >= 0.001)
			{
				return string.Format("{0:##.###}", M3) + "m³";
			}
			else if (cM3 > 0.001)
			{
				return string.Format("{0:##.###}", cM3) + "cm³";
			}
			else
			{
				return string.Format("{0:##.###}", mM3) + "mm³";
			}
		}

        public bool IsZero => M3 == 0;
        public bool IsPositive => M3 > 0;
        public bool IsNegative => M3 < 0;
        public bool IsNegativeOrZero => M3 <= 0;
        /// <summary>
        /// Clamps negatives to zero; positive and zero values pass through unchanged.
        /// </summary>
        public Volume NoLessThanZero => new Volume(Math.Max(0, M3), VolumeUnit.M3);
        /// <summary>
        /// Returns the smaller of this and x, which acts as an upper clamp.
        /// </summary>
        public Volume NoMoreThan(Volume x) => Volume.Min(this, x);

        public static Volume Min(Volume a, Volume b)
        {
            return new Volume(Math.Min(a.M3, b.M3), VolumeUnit.M3);
        }

        public static Volume operator *(double k, Volume v)
        {
            return new Volume(v.M3 * k, VolumeUnit.M3);
        }
        public static Mass operator *(Volume v, Density m)
        {
            return new Mass(v.M3 * m.KgPerMeterCubed, MassUnit.Kg);
        }
        /// <summary>
        /// Cubic metres divided by square metres gives a height in metres: 2 m³ over 4 m² is 0.5 m.
        /// </summary>
        public static Length operator /(Volume volume, Area area)
        {
            return new Length(volume.M3 / area.MetersSquared, LengthUnit.Meters);
        }

        public static Volume operator *(Volume v, double k)
        {
            return new Volume(v.M3 * k, VolumeUnit.M3);
        }
        public static Volume operator /(Volume v, double k)
        {
            return new Volume(v.M3 / k, VolumeUnit.M3);
        }
        public static Volume operator +(Volume a, Volume b)
        {
            return new Volume(a.M3 + b.M3, VolumeUnit.M3);
        }
        public static Volume operator -(Volume a, Volume b)
        {
            return new Volume(a.M3 - b.M3, VolumeUnit.M3);
        }

        public static double operator /(Volume a, Volume b)
        {
            return a.M3 / b.M3;
        }

        /// <summary>
        /// Both numbers share one length unit; the circular area from the diameter is multiplied by
        /// the length.
        /// </summary>
        public static Volume Cylinder(double diameter, double length, LengthUnit unitOfLength)
        {
            return Area.CircleDiameter(new Length(diameter, unitOfLength)) * new Length(length, unitOfLength);
        }
        public static Volume Cylinder(Length diameter, Length length)
        {
            return Area.CircleDiameter(diameter) * length;
        }
        public static bool operator <(Volume a, Volume b)
        {
            return a.M3 < b.M3;
        }
        public static bool operator >(Volume a, Volume b)
        {
            return a.M3 > b.M3;
        }
        public static bool operator >=(Volume a, Volume b)
        {
            return a.M3 >= b.M3;
        }
        public static bool operator <=(Volume a, Volume b)
        {
            return a.M3 <= b.M3;
        }
        /// <summary>
        /// Compares M3 exactly; Equals and GetHashCode use the same value, so equality and hashing
        /// agree.
        /// </summary>
        public static bool operator ==(Volume a, Volume b)
        {
            return a.M3 == b.M3;
        }
        public static bool operator !=(Volume a, Volume b)
        {
            return !(a == b);
        }

        public bool Equals(Volume other)
        {
            return M3.Equals(other.M3);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is Volume && Equals((Volume)obj);
        }

        public override int GetHashCode()
        {
            return M3.GetHashCode();
        }
        public static Volume Sphere(Length diameter)
        {
            // Halves the diameter to a radius and applies 4/3·π·r³, so a 2 m diameter gives about
            // 4.189 m³.
            double r = diameter.Meters / 2;
            return new Volume(4.0 / 3.0 * Math.PI * r * r * r, VolumeUnit.M3);
        }

        /// <summary>
        /// Takes the depth in metres as the cubic-metre value, which is the volume of a plate one
        /// square metre in area.
        /// </summary>
        public static Volume Plate(Length plateDepth)
        {
            return new Volume(plateDepth.Meters, VolumeUnit.M3);
        }
    }
}
