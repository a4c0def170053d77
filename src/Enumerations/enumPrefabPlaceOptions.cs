namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Internal prefab placement options, with placeInEmpty as the 0 default.
/// </summary>
internal enum enumPrefabPlaceOptions
{
	placeInEmpty,
	placeOverwrite,
	placeOverwriteClearSpace,
	remove
}
