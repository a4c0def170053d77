namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Tree segment growth states; idle is 0.
/// </summary>
public enum enumTreeSegmentState
{
	idle,
	growingSingle,
	growingMultiple
}
