namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Respawn status: idle (0), menuOpen, waitingForPod.
/// </summary>
public enum enumRespawnStatus
{
	idle,
	menuOpen,
	waitingForPod
}
