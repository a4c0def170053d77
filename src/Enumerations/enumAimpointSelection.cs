/*
 * Aimpoint selection: random, which is 0 and so the default, or full.
 */
namespace SeltaVel.Core.Enumerations;

public enum enumAimpointSelection
{
	random,
	full
}
