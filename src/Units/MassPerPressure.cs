/*
 * Holds a mass per pressure in grams per torr as a float, marked for JSON despite its private
 * setter. Only the gPerTorr unit stores a value and others leave 0; each operator returns a new
 * value in grams per torr, so arithmetic stays in single precision, and dividing by zero gives
 * infinity or NaN.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
	public struct MassPerPressure
	{
		[JsonProperty]
		public float gPerTorr { get; private set; }

		public MassPerPressure(float t, MassPerPressureUnit unit) : this()
		{
			if (unit == MassPerPressureUnit.gPerTorr)
			{
				gPerTorr = t;
			}
		}

		public static MassPerPressure operator *(MassPerPressure a, float b)
		{
			return new MassPerPressure(a.gPerTorr*b, MassPerPressureUnit.gPerTorr);
		}

		public static MassPerPressure operator /(MassPerPressure a, float b)
		{
			return new MassPerPressure(a.gPerTorr/b, MassPerPressureUnit.gPerTorr);
		}

		public static MassPerPressure operator +(MassPerPressure a, MassPerPressure b)
		{
			return new MassPerPressure(a.gPerTorr + b.gPerTorr, MassPerPressureUnit.gPerTorr);
		}

		public static MassPerPressure operator -(MassPerPressure a, MassPerPressure b)
		{
			return new MassPerPressure(a.gPerTorr - b.gPerTorr, MassPerPressureUnit.gPerTorr);
		}
	}
}
