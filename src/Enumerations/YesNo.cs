/*
 * Four-way answer where yes is 0, so an unset value reads yes.
 */
namespace SeltaVel.Core.Enumerations;

public enum YesNo
{
	yes,
	no,
	depends,
	unknown
}
