namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Spin block modes: rotatable 0, continuous 1, continuousbackwards 2, rotatablebackwards 3.
/// </summary>
public enum enumSpinBlockMode
{
	rotatable,
	continuous,
	continuousbackwards,
	rotatablebackwards
}
