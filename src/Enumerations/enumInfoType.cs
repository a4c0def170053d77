namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Info type codes numbered 1 to 12, so 0 matches no member.
/// </summary>
public enum enumInfoType
{
	BP1 = 1,
	BP2,
	BLP,
	BI,
	BLR,
	BCI,
	SID,
	BEI,
	nan,
	S,
	COL,
	CSI
}
