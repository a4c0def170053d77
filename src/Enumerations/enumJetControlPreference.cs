namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Jet control choices start at 1, so the default 0 matches no member.
/// </summary>
public enum enumJetControlPreference
{
	justAir = 1,
	waterAndAir
}
