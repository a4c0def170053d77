namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Buttons and button states for the force and fleet views, with none at 0 and warptoconstructable
/// last at 39.
/// </summary>
public enum enumForceFleetButtons
{
	none,
	fleetfocus,
	forcefocus,
	fleetselect,
	forceselect,
	fleetselectinforceview,
	fleetselectinmergeview,
	outofplay,
	intoplay,
	mergingoptions,
	leavemerge,
	leavefleet,
	leavefleetmultiple,
	makeflagshipmaintainposition,
	makeflagshiptakeoldposition,
	mergefleets,
	playfleet,
	pullfleet,
	noflagship,
	forcetab,
	fleettab,
	/// <summary>
	/// Refusal states are not grouped together: the intoplaydenied values are 21 to 23, 32 and 36,
	/// and the outofplaydenied values are 24, 31, 34 and 35.
	/// </summary>
	intoplaydeniednotinbattle,
	intoplaydeniednotenoughfleetpoints,
	intoplaydeniedtoosoon,
	outofplaydeniedtoosoon,
	warptoteleporter,
	warptochair,
	warptoforce,
	makeflagship,
	mergefleetstoodistant,
	mergefleetsmixedtypes,
	outofplaydeniedwronggamemode,
	intoplaydeniedwronggamemode,
	intoplayandoutofplaydenied,
	outofplaydeniedwaitingforpull,
	outofplaydeniednotinplay,
	intoplaydeniedalreadyinplay,
	intoplayswapallowed,
	outofplayretreat,
	warptoconstructable
}
