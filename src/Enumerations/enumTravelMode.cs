namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Travel direction: forwards (0, the default) or reverse.
/// </summary>
public enum enumTravelMode
{
	forwards,
	reverse
}
