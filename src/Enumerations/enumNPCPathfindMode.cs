namespace SeltaVel.Core.Enumerations;

/// <summary>
/// NPC pathfinding over terrain (0, the default) or over a constructable.
/// </summary>
public enum enumNPCPathfindMode
{
	terrain,
	constructable
}
