namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Fleet objectives: none at 0 and thirteen named goals after it.
/// </summary>
public enum enumFleetObjective
{
	none,
	attackresourcezone,
	attackplayer,
	engaging,
	MovingToEngageNearbyFleet,
	supportingfriendlyforces,
	patrol,
	reclaimingterritory,
	capturingterritory,
	reinforcearea,
	defendingBoardSection,
	resourcezoneretinue,
	fortresshq,
	permanentdeployment
}
