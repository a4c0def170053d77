namespace SeltaVel.Core.Help;

/// <summary>
/// Case-check outcomes: NoInput, NoFile, Osx, Done.
/// </summary>
public enum CaseCheckReturn
{
	NoInput,
	NoFile,
	Osx,
	Done
}
