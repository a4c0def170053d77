namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Health grades whose int values run from 25 (lowest) to 500 (highest), with medium at 100.
/// </summary>
public enum enumBlockHealth
{
	lowest = 25,
	verylow = 50,
	low = 75,
	mediumlow = 85,
	medium = 100,
	mediumhigh = 125,
	high = 150,
	veryhigh = 200,
	highest = 500
}
