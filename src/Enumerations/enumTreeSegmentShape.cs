namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Tree segment shapes, with unassigned at 0 as the default.
/// </summary>
public enum enumTreeSegmentShape
{
	unassigned,
	singleTip,
	singleStem,
	multiple
}
