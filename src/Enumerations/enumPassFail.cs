namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Pass or fail; pass is 0, so an unset value reads pass.
/// </summary>
public enum enumPassFail
{
	pass,
	fail
}
