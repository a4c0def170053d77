namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Server types: none at 0, then dedicated, unity and proxy.
/// </summary>
public enum enumServerType
{
	none,
	dedicated,
	unity,
	proxy
}
