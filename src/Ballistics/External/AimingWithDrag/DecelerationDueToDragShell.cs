/*
 * Drag model for shells. The coefficient is a piecewise-linear G1 curve in speed times a constant
 * factor. Algebraically, that factor, m / ((m/d² / formFactor) · d²), reduces to formFactor.
 */
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Ballistics.External.AimingWithDrag
{
	/// <summary>
	/// A production of the interpolation of G1 data
	/// </summary>
	public class DecelerationDueToDragShell : DecelerationDueToDragAbstract
	{
		private SectionalDensity _bc;
		private float _dragCalcG1ConversionCache;


		public DecelerationDueToDragShell(Mass m, Length d, float formFactor) : base(m, d)
		{
			SectionalDensity sd = m / (_d * _d);
			_bc = sd / formFactor;
			_dragCalcG1ConversionCache = (float)(_m / (_bc * (_d * _d)));
		}

		public override float GetDragCoefficient(float velocity)
		{
			return _dragCalcG1ConversionCache * GetG1DragCoefficient(velocity);
		}

		/// <summary>
		/// The segments join end to end: 0.25 at 0 falls to 0.2 at 200, rises to 0.65 at 430, then
		/// falls to 0.5 at 1000 and stays there. For example, 300 gives 0.25 + 20 × 0.0035 = 0.32.
		/// </summary>
		public static float GetG1DragCoefficient(float velocity)
		{
			/*mach = v/340*/
			if (velocity < 200)
			{
				return LinearInterpolateQuick(0, 0.25f, -0.00025f, velocity);
			}

			if (velocity < 280)
			{
				return LinearInterpolateQuick(200, 0.2f, 0.0006249999f, velocity);
			}

			if (velocity < 380)
			{
				return LinearInterpolateQuick(280, 0.25f, 0.0035f, velocity);
			}

			if (velocity < 430)
			{
				return LinearInterpolateQuick(380, 0.6f, 0.001f, velocity);
			}

			if (velocity < 500)
			{
				return LinearInterpolateQuick(430, 0.65f, -0.00014285714f, velocity);
			}

			if (velocity < 900)
			{
				return LinearInterpolateQuick(500, 0.64f, -0.000325f, velocity);
			}

			if (velocity < 1000)
			{
				return LinearInterpolateQuick(900, 0.51f, -0.0001f, velocity);
			}

			return 0.5f;
		}

		private static float LinearInterpolate(float x0, float x1, float y0, float y1, float val)
		{
			return ((val - x0) * (y1 - y0)) / (x1 - x0) + y0;
		}

		/// <summary>
		/// Point-slope form: the line through (x0, y0) with slope c.
		/// </summary>
		private static float LinearInterpolateQuick(float x0, float y0, float c, float val)
		{
			return (val - x0) * (c) + y0;
		}
	}
}
