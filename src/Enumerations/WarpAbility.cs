/*
 * On or Off; On is 0, so default(WarpAbility) reads On.
 */
namespace SeltaVel.Core.Enumerations;

public enum WarpAbility
{
	On,
	Off
}
