namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Constructable states in order: normal, scrapping, dead.
/// </summary>
public enum enumConstructableState
{
	normal,
	scrapping,
	dead
}
