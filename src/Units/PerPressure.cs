/*
 * Holds a reciprocal pressure per torr as a float; only the PerTorr unit stores a value, and
 * scaling by a float from either side gives a new value.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
	public struct PerPressure
	{
		[JsonProperty]
		public float PerTorr { get; private set; }

		public PerPressure(float t, PerPressureUnit unit) : this()
		{
			if (unit == PerPressureUnit.PerTorr)
			{
				PerTorr = t;
			}
		}

		public static PerPressure operator *(PerPressure a, float b)
		{
			return new PerPressure(a.PerTorr*b, PerPressureUnit.PerTorr);
		}
		public static PerPressure operator *(float b, PerPressure a)
		{
			return new PerPressure(a.PerTorr*b, PerPressureUnit.PerTorr);
		}
	}
}
