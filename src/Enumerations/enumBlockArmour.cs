namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Armour grades with explicit integers: lowest to medium run 1 to 5, then 7, 10, 15, 20.
/// </summary>
public enum enumBlockArmour
{
	lowest = 1,
	verylow,
	low,
	mediumlow,
	medium,
	mediumhigh = 7,
	high = 10,
	veryhigh = 15,
	highest = 20
}
