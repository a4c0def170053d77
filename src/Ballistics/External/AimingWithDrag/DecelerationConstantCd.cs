/*
 * Drag model whose coefficient ignores speed and returns the Cd given at construction. The base
 * class turns it into a per-step velocity loss.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Ballistics.External.AimingWithDrag
{
	public class DecelerationConstantCd : DecelerationDueToDragAbstract
	{
		private float _cd;

		public static float CdOfFragmentation = 3;

		public DecelerationConstantCd(Mass mass, Length diameter, float cd) : base(mass, diameter)
		{
			_cd = cd;
		}

		public override float GetDragCoefficient(float velocity)
		{
			return _cd;
		}
	}
}
