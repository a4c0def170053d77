/*
 * A static entry point that sends both path case checks to one NewSensitivityChecker, created in
 * the static constructor.
 */
namespace SeltaVel.Core.Help
{
  public static class PathCaseSensitivity
  {
    private static ISensitivityChecker _checker;

    static PathCaseSensitivity() => _checker = new NewSensitivityChecker();

    public static bool HasExactPathName(string inputPath, out CaseCheckReturn type) => _checker.HasExactPathName(inputPath, out type);

    public static string GetExactPathName(string pathName, out CaseCheckReturn type) => _checker.GetExactPathName(pathName, out type);
  }
}
