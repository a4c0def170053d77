namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Skill usage side: client (0, the default) or server.
/// </summary>
public enum enumSkillUsage
{
	client,
	server
}
