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
            var file = Path.GetFileName(pathName);

            // Files are tried before directories; if both match, the file wins.
            var files = Directory.GetFiles(path, file).FirstOrDefault();
            if (files == null)
            {
                files = Directory.GetDirectories(path, file).FirstOrDefault();
            }

            return files;
        }
    }
}
