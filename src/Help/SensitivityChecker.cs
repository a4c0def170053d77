using System;
using System.IO;
using System.Linq;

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
      // A case-sensitive file system (Mono on Linux) has no entry under a wrong-case name, so the
      // folder is also searched ignoring case, as Windows does.
      if (!fileExists && !directoryExists && StoredName(pathName) == null)
      {
        type = CaseCheckReturn.NoFile;
        return "";
      }
      return this.GetExactPathNameInternal(pathName, out type);
    }

    /// <summary>
    /// The last part of pathName as stored in its folder (the working directory for a bare name).
    /// Files come before directories, and an exact match before one that ignores case. Null when
    /// nothing matches.
    /// </summary>
    protected static string StoredName(string pathName)
    {
      string folder = Path.GetDirectoryName(pathName);
      folder = folder == "" ? "." : folder;
      if (folder == null || !Directory.Exists(folder))
        return null;
      string name = Path.GetFileName(pathName);
      var names = Directory.GetFiles(folder).Concat(Directory.GetDirectories(folder)).Select(Path.GetFileName).ToList();
      return names.FirstOrDefault(n => n == name) ?? names.FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
    }
  }
}
