/*
 * Represents a scalar acceleration in metres per second squared plus an optional direction vector,
 * and is stored in JSON as that one double through OurDoubleToSave. Multiplying by a mass builds a
 * Force and multiplying by a time builds a Speed, and both carry the same direction.
 */
using SeltaVel.Core.JsonPlus.Converters;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Core.Units
{
	[JsonConverter(typeof(OneDoubleJsonConverter))]
	public struct Acceleration : IOneDoubleToSave
	{
		public double OurDoubleToSave
		{
			get
			{
				return this.MetersPerSecondSquared;
			}
			set
			{
				this.MetersPerSecondSquared = value;
			}
		}
		public double MetersPerSecondSquared { get; private set; }
		public Vector3 Direction { get; set; }

		/// <summary>
		/// Only the MetersPerSecondSquared unit sets the magnitude; any other unit leaves it at 0.
		/// </summary>
		public Acceleration(double a, AccelerationUnit unit)
		{
			// Resetting the whole struct first lets the constructor assign the auto-property, and
			// it leaves Direction at the zero vector.
			this = default(Acceleration);
			if (unit == AccelerationUnit.MetersPerSecondSquared)
			{
				MetersPerSecondSquared = a;
			}
		}

		public Acceleration(double a, AccelerationUnit unit, Vector3 vector) : this(a, unit)
		{
			this.Direction = vector;
		}

		/// <summary>
		/// Returns a new value with the same magnitude; the instance it is called on keeps its own
		/// direction.
		/// </summary>
		public Acceleration AddDirection(Vector3 vector)
		{
			return new Acceleration(this.MetersPerSecondSquared, AccelerationUnit.MetersPerSecondSquared, vector);
		}

		public static Acceleration operator *(Acceleration acceleration, double factor)
		{
			return new Acceleration(acceleration.MetersPerSecondSquared * factor, AccelerationUnit.MetersPerSecondSquared, acceleration.Direction);
		}

		public static Acceleration operator *(double k, Acceleration acceleration)
		{
			return acceleration*k;
		}

		public static Force operator *(Mass m, Acceleration acceleration)
		{
			return new Force(m.Kg*acceleration.MetersPerSecondSquared, ForceUnit.KgMetersPerSecondSquared, acceleration.Direction);
		}

		public static Force operator *(Acceleration a, Mass m)
		{
			return m*a;
		}

		public static Speed operator *(Acceleration acceleration, Time time)
		{
			return new Speed(acceleration.MetersPerSecondSquared*time.Seconds, SpeedUnit.MetresPerSecond, acceleration.Direction);
		}
	}
}
