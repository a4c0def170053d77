/*
 * Holds a scalar momentum in kg·m/s; dividing by a mass gives a speed, so 10 kg·m/s over 2 kg is 5
 * m/s, and a zero mass yields infinity or NaN.
 */
namespace SeltaVel.Core.Units
{
	public struct Momentum
	{
		public double KgMPerSecond { get; private set; }

		public Momentum(double a, MomentumUnit unit) : this()
		{
			if (unit == MomentumUnit.KgMPerSecond)
			{
				KgMPerSecond = a;
			}
		}

		public static Momentum operator +(Momentum a, Momentum b)
		{
			return new Momentum(a.KgMPerSecond + b.KgMPerSecond, MomentumUnit.KgMPerSecond);
		}

		public static Speed operator /(Momentum momentum, Mass mass)
		{
			return new Speed(momentum.KgMPerSecond / mass.Kg, SpeedUnit.MetresPerSecond);
		}
	}
}
