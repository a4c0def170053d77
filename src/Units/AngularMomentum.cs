/*
 * Holds an angular momentum in newton-metre-seconds, saved to JSON as that single double through
 * OurDoubleToSave. Arithmetic operators return new values in Nms, the zero and sign checks compare
 * exactly against 0.0, and dividing by a time yields a torque.
 */
using System;
using SeltaVel.Core.JsonPlus.Converters;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Core.Units
{
	[JsonConverter(typeof(OneDoubleJsonConverter))]
	public struct AngularMomentum : IOneDoubleToSave
	{
		public double OurDoubleToSave
		{
			get
			{
				return this.Nms;
			}
			set
			{
				this.Nms = value;
			}
		}

		public double Nms { get; set; }

		/// <summary>
		/// Only the Nms unit stores the value; any other unit leaves it at 0.
		/// </summary>
		public AngularMomentum(double a, AngularMomentumUnit unit) : this()
		{
			if (unit == AngularMomentumUnit.Nms)
			{
				Nms = a;
			}
		}

		public bool IsZero
		{
			get
			{
				return Nms == 0.0;
			}
		}

		public bool NotZero
		{
			get
			{
				return Nms != 0.0;
			}
		}

		public bool IsPositive
		{
			get
			{
				return Nms > 0.0;
			}
		}

		/// <summary>
		/// Uses only its two arguments, so the instance it is called on plays no part; Max below
		/// works the same way.
		/// </summary>
		public AngularMomentum Min(AngularMomentum a, AngularMomentum b)
		{
			return new AngularMomentum(Math.Min(a.Nms, b.Nms), AngularMomentumUnit.Nms);
		}

		public AngularMomentum Max(AngularMomentum a, AngularMomentum b)
		{
			return new AngularMomentum(Math.Max(a.Nms, b.Nms), AngularMomentumUnit.Nms);
		}

		public AngularMomentum Abs
		{
			get
			{
				return new AngularMomentum(Math.Abs(this.Nms), AngularMomentumUnit.Nms);
			}
		}

		public static AngularMomentum operator -(AngularMomentum m)
		{
			return new AngularMomentum(-m.Nms, AngularMomentumUnit.Nms);
		}

		public static AngularMomentum operator -(AngularMomentum a, AngularMomentum b)
		{
			return new AngularMomentum(a.Nms - b.Nms, AngularMomentumUnit.Nms);
		}

		public static AngularMomentum operator +(AngularMomentum a, AngularMomentum b)
		{
			return new AngularMomentum(a.Nms + b.Nms, AngularMomentumUnit.Nms);
		}

		/// <summary>
		/// Returns a plain ratio; with b at zero the double division gives infinity or NaN instead
		/// of throwing.
		/// </summary>
		public static double operator /(AngularMomentum a, AngularMomentum b)
		{
			return a.Nms / b.Nms;
		}

		public static AngularMomentum operator *(AngularMomentum momentum, double k)
		{
			return new AngularMomentum(momentum.Nms * k, AngularMomentumUnit.Nms);
		}

		/// <summary>
		/// Change of angular momentum over a time: 10 Nms over 2 s gives 5 N·m.
		/// </summary>
		public static Torque operator /(AngularMomentum a, Time t)
		{
			return new Torque(a.Nms / t.Seconds, TorqueUnit.NewtonMetres);
		}

		public static readonly AngularMomentum Zero = new AngularMomentum(0.0, AngularMomentumUnit.Nms);
	}
}
