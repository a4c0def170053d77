namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Names overlap enumAttach but numbers differ: forwards is 2 here and 5 there.
/// </summary>
public enum enumAttaching
{
	none,
	allround,
	forwards,
	backwards,
	updown,
	notup,
	forwardsbackwards,
	leftright,
	notdown,
	notupdown,
	notleftright,
	backwardsdown,
	forwardsdown,
	up,
	notforwardsbackwards
}
