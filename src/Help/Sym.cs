/*
 * Unit and maths symbol constants for display text, such as m² and kg/m³.
 */
namespace SeltaVel.Core.Help;

public static class Sym
{
	public const string Square = "²";

	public const string Cube = "³";

	public const string M2 = "m²";

	public const string M3 = "m³";

	public const string Deg = "°";

	public const string DegC = "°C";

	public const string DecCPerM3 = "°C/m³";

	public const string Density = "kg/m³";

	public const string In = "∈";

	public const string Inf = "∞";

	public const string PlusMinus = "±";

	/// <summary>
	/// U+2007 figure space, a Unicode space as wide as a digit.
	/// </summary>
	public const char FigureSpace = '\u2007';
}
