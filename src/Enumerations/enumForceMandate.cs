namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Force mandate: prescribed (0), optional or similar.
/// </summary>
public enum enumForceMandate
{
	prescribed,
	optional,
	similar
}
