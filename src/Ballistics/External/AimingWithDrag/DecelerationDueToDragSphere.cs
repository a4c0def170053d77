/*
 * Sphere drag model that builds a SphereDragCoefficient for each query using the body's diameter
 * in metres. The coefficient adds a Mach-dependent base to a Reynolds-dependent term, with the
 * Reynolds term weighted by Mach. Both Mach curves are cubic Bezier curves evaluated by repeated
 * halving.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Units;
using UnityEngine;

namespace SeltaVel.Core.Ballistics.External.AimingWithDrag
{
	public class DecelerationDueToDragSphere : DecelerationDueToDragAbstract
	{
		public DecelerationDueToDragSphere(Mass mass, Length diameter) : base(mass, diameter)
		{

		}

		public override float GetDragCoefficient(float velocity)
		{
			return new SphereDragCoefficient().CalcDragCoefficient(velocity, (float)_d.Meters);
		}
	}

	public class SphereDragCoefficient
	{
		/// <summary>
		/// Evaluates the curve's y at a given x by de Casteljau subdivision. The curve is split at
		/// its midpoint, and the half on x's side is recursed into until x is within 0.0005 of a
		/// split point. Inputs outside x1..x4 return the end y values.
		/// </summary>
		private float bezier4pt(
			float x,
			float x1,
			float y1,
			float x2,
			float y2,
			float x3,
			float y3,
			float x4,
			float y4)
		{
			float midX12 = (x1 + x2) / 2f;
			float midY12 = (y1 + y2) / 2f;
			float midX23 = (x2 + x3) / 2f;
			float midY23 = (y2 + y3) / 2f;
			float midX34 = (x3 + x4) / 2f;
			float midY34 = (y3 + y4) / 2f;
			float leftX = (midX12 + midX23) / 2f;
			float leftY = (midY12 + midY23) / 2f;
			float rightX = (midX23 + midX34) / 2f;
			float rightY = (midY23 + midY34) / 2f;
			float splitX = (leftX + rightX) / 2f;
			float splitY = (leftY + rightY) / 2f;
			float tolerance = 0.0005f;
			if (x <= x1)
			{
				return y1;
			}

			if (x >= x4)
			{
				return y4;
			}

			if (x >= splitX)
			{
				if (x - splitX > tolerance)
				{
					return this.bezier4pt(x, splitX, splitY, rightX, rightY, midX34, midY34,
						x4, y4);
				}

				return splitY;
			}

			if (splitX - x > tolerance)
			{
				return this.bezier4pt(x, x1, y1, midX12, midY12, leftX, leftY, splitX,
					splitY);
			}

			return splitY;
		}

		/// <summary>
		/// Piecewise fit of drag against Reynolds number. It is flat at 0.15 above 2e6; for
		/// example, Re 1.5e6 gives 0.19 - 0.0533 ≈ 0.137. Below 477000 a four-term sum is used.
		/// </summary>
		private float SphereDragVsRe(float Re)
		{
			float sphereDragVsRe = 0.5f;
			if (Re > 2000000f)
			{
				sphereDragVsRe = 0.15f;
			}
			else if (Re > 1200000f)
			{
				sphereDragVsRe = 0.19f - 80000f / Re;
			}
			else if (Re > 477000f)
			{
				sphereDragVsRe = -0.485f + 0.1f * Mathf.Log10(Re);
			}
			else
			{
				float lowRatio = Re / 5f;
				float highRatio = Re / 263000f;
				sphereDragVsRe =
					24f / Re + 2.6f * lowRatio / (1f + Mathf.Pow(lowRatio, 1.52f)) +
					0.411f * Mathf.Pow(highRatio, -7.94f) / (1f + Mathf.Pow(highRatio, -8f)) +
					Mathf.Pow(Re, 0.8f) / 461000f;
			}

			return sphereDragVsRe;
		}

		public float CalcDragCoefficient(float v, float d)
		{
			float mach_s = 1116f * U.Ft2M;
			float fKinematicViscosity = 0.074f;
			float fMolecularMFP = 3.75E-07f;
			// Mach is clamped to 0.2..1.5, so speeds outside that range share the end values.
			float mach = v / mach_s;
			if (mach < 0.2f)
			{
				mach = 0.2f;
			}

			if (mach > 1.5f)
			{
				mach = 1.5f;
			}

			float fReynolds = v * d * fKinematicViscosity / fMolecularMFP;
			// At Mach 1.5 the base is fixed at 1. Above Mach 1 the Reynolds weight is 0, so only
			// the Mach term counts.
			float sphereDragVsMach = mach >= 1.5f
				? 1f
				: this.bezier4pt(mach, 0.1f, 0.0f, 0.95f, 0.0f, 0.55f, 0.95f, 1.5f, 1f);
			float reynoldsWeight = mach > 1f ? 0.0f : this.bezier4pt(mach, 0f, 1.1f, 0.85f, 1.1f, 0.57f, 0.05f, 1f, 0f);
			// The scale falls from near 1 at low Mach through 0.78 at Mach 0.23, shrinking the
			// Reynolds number passed on as Mach rises.
			float reynoldsScale = 0.78f + 0.22f * Mathf.Atan(-12f * (mach - 0.23f));
			float res = sphereDragVsMach + reynoldsWeight * this.SphereDragVsRe(reynoldsScale * fReynolds);
			return res;
		}
	}
}
