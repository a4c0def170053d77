/*
 * AI constructable kinds; none sits at 3, between fortress and land.
 */
namespace SeltaVel.Core.Enumerations;

public enum enumAIConstructableType
{
	naval,
	aerial,
	fortress,
	none,
	land
}
