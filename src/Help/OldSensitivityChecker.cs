using System.IO;

namespace SeltaVel.Core.Help
{
    /// <summary>
    /// the somewhat hacky old version which goes up to find the first case insensitive name, then recursively goes down to correct the path.
    /// </summary>
    public class OldSensitivityChecker : SensitivityChecker
    {
        /// <summary>
        /// Walks up to the root, then rebuilds the path downwards, replacing each segment with the
        /// name as stored on disk.
        /// </summary>
        protected override string GetExactPathNameInternal(string pathName, out CaseCheckReturn type)
        {
            var info = new DirectoryInfo(pathName);
            // Recurses only while the parent exists and holds a matching entry; otherwise this
            // level ends the walk.
            if (info.Parent != null && info.Parent.GetFileSystemInfos(info.Name).Length != 0)
            {
                return Path.Combine(GetExactPathNameInternal(info.Parent.FullName, out type), info.Parent.GetFileSystemInfos(info.Name)[0].Name);
            }

            type = CaseCheckReturn.Done;
            // The level that ends the walk is upper-cased, so the root segment comes back in
            // capitals, not its stored case.
            return info.FullName.ToUpper();
        }
    }
}
