namespace SeltaVel.Core.Help;

/// <summary>
/// Path case checks that report a CaseCheckReturn.
/// </summary>
public interface ISensitivityChecker
{
	bool HasExactPathName(string inputPath, out CaseCheckReturn type);

	string GetExactPathName(string pathName, out CaseCheckReturn type);
}
