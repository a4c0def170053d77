/*
 * Saving options: None, which is 0 and the default, or NotInCombat.
 */
namespace SeltaVel.Core.Enumerations;

public enum SavingOptions
{
	None,
	NotInCombat
}
