/*
 * Formation shapes; Column is 0 and the default.
 */
namespace SeltaVel.Core.Geometry.Formations;

public enum enumFormation
{
	Column,
	Circle,
	VerticalColumn,
	Row,
	SingleCentred,
	DefensiveCircle
}
