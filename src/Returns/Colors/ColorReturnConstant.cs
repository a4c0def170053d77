/*
 * Colour source fixed at construction and valid from the start, usable wherever a colour source is
 * expected.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.Colors
{
	public class ColorReturnConstant : ColorReturnAbstract
	{
		public override UnityEngine.Color Color { get; }

		public override bool Valid { get; }

		public ColorReturnConstant(UnityEngine.Color color)
		{
			Color = color;
			Valid = true;
		}
	}
}
