namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Inventory tabs: none at 0 and five tabs after it.
/// </summary>
public enum enumInventoryTabs
{
	none,
	blocks,
	variant,
	saveloadsubconstructables,
	prefabCapture,
	prefabPlace
}
