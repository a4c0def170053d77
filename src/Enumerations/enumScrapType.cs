namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Scrap type; dontdestroy is 0, so the default is not destroy.
/// </summary>
public enum enumScrapType
{
	dontdestroy,
	destroy
}
