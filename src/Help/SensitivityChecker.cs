using System.IO;

namespace SeltaVel.Core.Help
{
  public abstract class SensitivityChecker : ISensitivityChecker
  {
    protected abstract string GetExactPathNameInternal(string pathName, out CaseCheckReturn type);

    /// <summary>
    /// Compares only the file name without extension, case-sensitively, so folder and extension
    /// case are not checked. type comes from GetExactPathName.
    /// </summary>
    public bool HasExactPathName(string inputPath, out CaseCheckReturn type)
    {
      if (string.IsNullOrWhiteSpace(inputPath) || string.IsNullOrEmpty(inputPath))
      {
        type = CaseCheckReturn.NoInput;
        return false;
      }
      string inputName = Path.GetFileNameWithoutExtension(inputPath);
      string exactName = Path.GetFileNameWithoutExtension(this.GetExactPathName(inputPath, out type));
      return inputName == exactName;
    }

    public string GetExactPathName(string pathName, out CaseCheckReturn type)
    {
      if (string.IsNullOrWhiteSpace(pathName) || string.IsNullOrEmpty(pathName))
      {
        type = CaseCheckReturn.NoInput;
        return "";
      }
      // Existence is checked first, so GetExactPathNameInternal only sees paths that exist as a
      // file or directory.
      bool fileExists = File.Exists(pathName);
      bool directoryExists = Directory.Exists(pathName);
      if (!fileExists && !directoryExists)
      {
        type = CaseCheckReturn.NoFile;
        return "";
      }
      return this.GetExactPathNameInternal(pathName, out type);
    }
  }
}
