using System.IO;
using System.Linq;

namespace SeltaVel.Core.Help
{
    /// <summary>
    /// the new version of casing which just detects the case and returns it.
    /// </summary>
    public class NewSensitivityChecker : SensitivityChecker
    {
        /// <summary>
        /// Asks the file system for the entry and returns its stored name, so the result carries
        /// the case on disk. Returns null when neither a file nor a directory matches.
        /// </summary>
        protected override string GetExactPathNameInternal(string pathName, out CaseCheckReturn type)
        {
            type = CaseCheckReturn.Done;

            var path = Path.GetDirectoryName(pathName);
            // Files are tried before directories; if both match, the file wins. The name is
            // matched ignoring case, so Mono on Linux finds it as Windows does.
            var file = StoredName(pathName);

            // A bare name has no folder part (Directory.GetFiles("") throws), so it comes back bare.
            return file == null || path == "" ? file : Path.Combine(path, file);
        }
    }
}
