/*
 * Works out the code root once, in the static constructor, then builds test-artefact and
 * streaming-asset paths from it. The root comes from a Jenkins workspace, an NCrunch run, or
 * otherwise three folders above the working directory, stepping past BusinessFinances and
 * Sensitive folders. SensitiveRoot and Repos are derived from Root, so every helper depends on
 * that resolution.
 */
using System.IO;
using SeltaVel.Core.FilesAndFolders;

namespace SeltaVel.Core.Help
{
    /// <summary>
    /// the root locations for sensitive files, tests etc.
    /// </summary>
    public static class SolutionPaths
    {
        public static readonly string Root;
        public static readonly string SensitiveRoot;
        public static readonly string Repos;

        static SolutionPaths()
        {
            var path = Path.GetFullPath(".");

            if (HandleJenkins(path, out var toReturn))
                Root = toReturn;
            else if (HandleNCrunch(path, out var ncrunch))
                Root = ncrunch;
            else
            {
                // Goes three levels up from the working directory: .../Code/Proj/bin/Debug gives
                // .../Code/, and the trailing separator lets the later root + "../" steps work.
                var root = Path.GetFullPath(path + "/../../../");

                var name = new DirectoryInfo(root).Name;

                // Checked before Sensitive, so a BusinessFinances folder inside Sensitive steps up
                // twice and lands on the folder above both.
                if (name == "BusinessFinances")
                {
                    root = Path.GetFullPath(root + "../");
                    name = new DirectoryInfo(root).Name;
                }

                if (name == "Sensitive")
                {
                    root = Path.GetFullPath(root + "../");
                }
                Root = root;
            }

            SensitiveRoot = Path.Combine(Root, "Sensitive");
            // Repos is the folder holding Root; the streaming-folder candidates are built from it.
            Repos = new DirectoryInfo(Root).Parent.FullName;
        }

        private static bool HandleJenkins(string path, out string toReturn)
        {
            // Matches either separator style; a Jenkins path with neither RunTests nor
            // CodeCoverage returns false and falls through to the NCrunch and relative checks.
            if (path.Contains("Jenkins/workspace/") || path.Contains("Jenkins\\workspace\\"))
            {
                if (path.Contains("RunTests"))
                {
                    toReturn = MultiUserDir.FindBestDirectory(new DirectoryInfo[]
                    {
                        new DirectoryInfo("C:\\Program Files (x86)\\Jenkins\\workspace\\RunTests\\code")
                    }).FullName;
                    return true;
                }

                if (path.Contains("CodeCoverage"))
                {
                    toReturn = MultiUserDir.FindBestDirectory(new DirectoryInfo[]
                    {
                        new DirectoryInfo("C:\\Program Files(x86)\\Jenkins\\workspace\\CodeCoverage\\code")
                    }).FullName;
                    return true;
                }
            }

            toReturn = null;
            return false;
        }


        private static bool HandleNCrunch(string path, out string toReturn)
        {
            // Any working directory containing NCrunch takes Root from the fixed C: and D:
            // candidates, wherever it actually is.
            if (path.Contains("NCrunch"))
            {
                toReturn = MultiUserDir.FindBestDirectory(new DirectoryInfo[]
                {
                    new DirectoryInfo("C:/REPOS/Code/"),
                    new DirectoryInfo("D:/REPOS/Code/")
                }).FullName;

                return true;
            }

            toReturn = null;
            return false;
        }

        /// <summary>
        /// Fetch a sensitive test file
        /// </summary>
        /// <param name="filename">Filename</param>
        /// <returns>Full file and path for sensitive test file</returns>
        public static string SensitiveArtefact(string filename)
        {
            // Resolves to Sensitive/Artefacts/filename under Root.
            return Path.Combine(SensitiveRoot, "Artefacts" ,filename);
        }

        /// <summary>
        /// Fetch an insensitive test file
        /// </summary>
        /// <param name="filename">Filename</param>
        /// <returns>Full file and path for insensitive test file</returns>
        public static string TestArtefact(string filename)
        {
            return Path.Combine(Root, "TestArtefacts", filename);
        }

        /// <summary>
        /// Fetches the streaming folder as a FULL path.
        /// </summary>
        public static string StreamingFolder(StreamingFolderLocations locations = StreamingFolderLocations.All)
        {
            // Takes FullName of whatever StreamingFolderInfo returns for the same flags.
            return StreamingFolderInfo(locations).FullName;
        }

        public static DirectoryInfo StreamingFolderInfo(StreamingFolderLocations locations = StreamingFolderLocations.All)
        {
            // Each flag enables one candidate, and a disabled one is passed as null, keeping the
            // order Adjacent, FtdProject, CustomDeveloperPaths; the default All enables all three.
            var option1 = locations.HasFlag(StreamingFolderLocations.Adjacent) ? new DirectoryInfo(Path.Combine(Repos, "StreamingAssets")) : null;
            var option2 = locations.HasFlag(StreamingFolderLocations.FtdProject) ? new DirectoryInfo(Path.Combine(Repos, "FTD/Assets/StreamingAssets")) : null;
            var option3 = locations.HasFlag(StreamingFolderLocations.CustomDeveloperPaths) ? new DirectoryInfo("U:/Dev/FtD/New project/FtD/Assets/StreamingAssets/") : null;

            return MultiUserDir.FindBestDirectory(new[] { option1, option2, option3 });
        }
    }
}
