namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Thirteen attach directions; with no none member, the default value 0 is down.
/// </summary>
public enum enumAttach
{
	down,
	allround,
	notforwards,
	notbackwards,
	backwards,
	forwards,
	notup,
	backwardsdown,
	notupdown,
	notdown,
	leftright,
	forwardsdown,
	notforwardsbackwards
}
