namespace SeltaVel.Core.Faults;

/// <summary>
/// Email send results; None is 0, Success is 1, then the failure kinds.
/// </summary>
public enum EmailResult
{
	None,
	Success,
	NoInternet,
	SocketException,
	OtherException
}
