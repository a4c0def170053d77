namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Missile target modes; transform is the 0 default and notarget is 2.
/// </summary>
public enum enumMissileTargetMode
{
	transform,
	point,
	notarget
}
