/*
 * Standard-form PID whose output is gain times the sum of error, integral sum over integral time,
 * and error rate times derivative time, clamped to the output limits. It keeps the previous time
 * and error between calls, and NewMeasurementUsingDeltaTime builds that time from step sizes.
 */
namespace SeltaVel.Core.Control
{
	using Help;
	using Logger;
	using Serialisation.Parameters.Prototypes;
	using UnityEngine;
	using Widgets;

	public class PidStandardForm : ControlBase
	{
		private const float DefaultGain = 0.1f;
		private const float DefaultDerivative = 1.5f;
		private const float DefaultIntegral = 250f;

		[Slider(0, "Gain {0} [-]", "The gain", 0, 1, 0.001f)]
		public Var<float> kP { get; set; } = new Var<float>(DefaultGain);

		[Slider(1, "Integral time {0} [seconds]", "The integral time", 0, 250f, 0.01f)]
		public Var<float> kI { get; set; } = new Var<float>(DefaultIntegral);

		[Slider(2, "Derivative time {0} [seconds]", "The derivative time", 0, 100, 0.01f)]
		public Var<float> kD { get; set; } = new Var<float>(DefaultDerivative);

		public PidStandardForm(float _kP, float _kI, float _kD)
		{
			kP.Us = _kP;
			kI.Us = _kI;
			kD.Us = _kD;
		}

		public PidStandardForm()
		{}

		public void Reset()
		{
			kP.Us = DefaultGain;
			kI.Us = DefaultIntegral;
			kD.Us = DefaultDerivative;
		}

		/// <summary>
		/// Each setter returns true only when the value actually changes.
		/// </summary>
		public bool SetProportional(float n)
		{
			if ((float)kP != n)
			{
				kP.Us = n;
				return true;
			}

			return false;
		}

		public bool SetIntegral(float n)
		{
			if ((float)kI != n)
			{
				kI.Us = n;
				return true;
			}

			return false;
		}

		public bool SetDerivative(float n)
		{
			if ((float)kD != n)
			{
				kD.Us = n;
				return true;
			}

			return false;
		}

		public float GetProportional()
		{
			return kP;
		}

		public float GetIntegral()
		{
			return kI;
		}

		public float GetDerivative()
		{
			return kD;
		}

		public float I { get; set; }

		public float LowerOutputLimit = -1;
		public float UpperOutputLimit = 1;

		private float _lastt = -1;
		private float _laste = -1;

		float _accumulatedTime = 0;

		/// <summary>
		/// Sums step sizes into a running clock, since NewMeasurement needs absolute times.
		/// </summary>
		public float NewMeasurementUsingDeltaTime(float setPoint, float processVariable, float dt)
		{
			_accumulatedTime += dt;
			return NewMeasurement(setPoint, processVariable, _accumulatedTime);
		}

		public override float NewMeasurement(float setPoint, float processVariable, float t)
		{
			LastSetPoint = setPoint;
			LastProcessVariable = processVariable;

			var e = setPoint - processVariable;

			// The -1 sentinel marks the first sample: it only seeds time and error and outputs 0,
			// because no elapsed time or rate exists yet.
			if (_lastt == -1)
			{
				_lastt = t;
				_laste = e;
				LastControlVariable = 0;

				return 0;
			}

			var elapsed = t - _lastt;

			// A repeated timestamp returns 0 without touching any state, which avoids dividing by
			// zero.
			if (elapsed == 0)
				return 0;

			var errorRate = (e - _laste) / elapsed;

			I += e * elapsed;

			kI.Us = Mathf.Max(0.000000001f, kI.Us);

			if (((I / (float)kI) * (float)kP) > UpperOutputLimit)
			{
				I = UpperOutputLimit * (float)kI / (float)kP;
			}
			else if (((I / (float)kI) * (float)kP) < LowerOutputLimit)
			{
				I = LowerOutputLimit * (float)kI / (float)kP;
			}


			// Integral time at or above 250 disables integral action, and a gap over 0.5 s
			// discards the stale sum.
			if ((float)kI >= DefaultIntegral)
				I = 0;
			if (elapsed > 0.5f)
				I = 0;


			var toReturn = (float) kP * (e + I/(float) kI + errorRate * (float) kD);

			// Records the unclamped value; only the returned value is clamped.
			LastControlVariable = toReturn;

			_lastt = t;
			_laste = e;
			return Clamping.Clamp(toReturn, LowerOutputLimit, UpperOutputLimit);
		}
	}
}
