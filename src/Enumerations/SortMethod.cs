/*
 * Two sort methods, Acb and Date; Acb is 0 and the default.
 */
namespace SeltaVel.Core.Enumerations;

public enum SortMethod
{
	Acb,
	Date
}
