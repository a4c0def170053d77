
/*
 * Base for colour sources that report a colour and whether it is valid.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.Colors
{
	public abstract class ColorReturnAbstract : IColorReturn
	{
		public abstract UnityEngine.Color Color { get; }

		public abstract bool Valid { get; }
	}
}
