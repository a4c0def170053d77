namespace SeltaVel.Core.Help;

/// <summary>
/// Single CleanUp hook for objects that need teardown.
/// </summary>
public interface ICleanUp
{
	void CleanUp();
}
